/*
 * Result codes where 200, 400, 401 and 500 match standard HTTP status numbers, with Offline at -1
 * and Unsucced at 999 outside that range.
 */
namespace VALBETRA.Core.Units.Network.Enums
{
    public enum ResponseStatus
    {
        Offline = -1,
        Success = 200,
        Unauthorized = 401,
        BadRequest = 400,
        InternalServerError = 500,
        Unsucced = 999,
    }
}
