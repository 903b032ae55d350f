using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using VALBETRA.Core.Settings;
using VALBETRA.Core.Units.Database.Context;
using VALBETRA.Core.Units.Database.Interfaces;
using VALBETRA.Core.Units.Database.PlatformInterfaces;
using VALBETRA.Core.Units.Messenger.Services.Abstractions;
using VALBETRA.Core.Units.Users.Services.Abstractions;
using MvvmCross;

namespace VALBETRA.Core.Units.Database.Services
{
    /// <summary>
    /// Opens the database file that the platform places, and hands out the services that keep its tables in step with the server.
    /// </summary>
    public class DataContextService : IDataContextService, ISyncDataContextService
    {
        private readonly string _databasePath;

        public DataContextService(IDatabaseConnectionService databaseConnectionService)
        {
            _databasePath = databaseConnectionService.GetConnection(AppSettings.DatabaseName);
        }

        public IUsersEntitySyncService UsersEntitySyncService => Mvx.IoCProvider.Resolve<IUsersEntitySyncService>();

        public IMessageEntitySyncService MessageEntitySyncService => Mvx.IoCProvider.Resolve<IMessageEntitySyncService>();

        public IConversationEntitySyncService ConversationEntitySyncService => Mvx.IoCProvider.Resolve<IConversationEntitySyncService>();

        public DatabaseContext CreateContext() => new DatabaseContext(_databasePath);

        /// <summary>
        /// Drops the signed-out user's data: the file is deleted and laid anew, empty, for the next sign-in; the device's
        /// settings (the server environment, the welcome seen) stay.
        /// </summary>
        public async Task DestroyDbAsync()
        {
            await using DatabaseContext context = CreateContext();
            var settings = await context.Settings.AsNoTracking().ToListAsync().ConfigureAwait(false);
            await context.Database.EnsureDeletedAsync().ConfigureAwait(false);
            await context.Database.EnsureCreatedAsync().ConfigureAwait(false);
            context.Settings.AddRange(settings);
            await context.SaveChangesAsync().ConfigureAwait(false);
        }
    }
}
