/*
 * Joins or leaves a demo association of a given type and hides the demo, while a synchronous check
 * reports whether a demo of that type can be added.
 */
using System.Threading.Tasks;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Units.Associations.Enums;

namespace VALBETRA.Core.Units.Associations.Interfaces
{
    public interface IDemoService
    {
        Task<TryResult<string>> JoinDemo(AssociationsType associationsType);

        Task<TryResult<string>> LeaveDemo(AssociationsType associationsType);

        Task<TryResult<string>> HideDemo();

        bool CanAddDemo(AssociationsType associationsType);
    }
}
