/*
 * Platform hook that returns a connection string for a database name.
 */
namespace VALBETRA.Core.Units.Database.PlatformInterfaces
{
    public interface IDatabaseConnectionService
    {
        string GetConnection(string databaseName);
    }
}
