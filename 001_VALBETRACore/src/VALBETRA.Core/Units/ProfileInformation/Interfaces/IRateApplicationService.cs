using System.Threading.Tasks;

namespace VALBETRA.Core.Units.ProfileInformation.Interfaces
{
    /// <summary>
    /// RequestReview can be awaited, but it returns no result about the rating.
    /// </summary>
    public interface IRateApplicationService
    {
        /// <summary>
        /// Calls the pop-up window to rate the application
        /// </summary>
        Task RequestReview();
    }
}
