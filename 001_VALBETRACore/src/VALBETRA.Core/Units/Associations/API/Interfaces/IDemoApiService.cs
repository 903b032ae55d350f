/*
 * Joins or leaves the demo for one association type, or hides the demo; join returns an untyped
 * payload, the other two a ResponseStatus.
 */
using System.Threading.Tasks;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Units.Associations.Enums;
using VALBETRA.Core.Units.Network.Enums;

namespace VALBETRA.Core.Units.Associations.API.Interfaces
{
    public interface IDemoApiService
    {
        Task<TryApiResult<object>> JoinDemo(AssociationsType associationsType);

        Task<TryApiResult<ResponseStatus>> LeaveDemo(AssociationsType associationsType);

        Task<TryApiResult<ResponseStatus>> HideDemo();
    }
}
