/*
 * UpdateCount takes no input and returns nothing; GetCountAsync returns the count as a long.
 */
using System.Threading.Tasks;

namespace VALBETRA.Core.Units.Messenger.Services.Abstractions
{
    public interface IUnreadMessageService
    {
        Task UpdateCount();

        Task<long> GetCountAsync();
    }
}
