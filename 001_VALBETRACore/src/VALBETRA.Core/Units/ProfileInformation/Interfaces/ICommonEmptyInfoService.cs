using VALBETRA.Core.Common.Enums;
using VALBETRA.Core.Common.Models;

namespace VALBETRA.Core.Units.ProfileInformation.Interfaces
{
    /// <summary>
    /// Maps an InternetEmptyViewType to the EmptyInfo shown for that empty or error state.
    /// </summary>
    public interface ICommonEmptyInfoService
    {
        /// <summary>
        /// Get error data
        /// </summary>
        /// <param name="emptyType">Invalid page display type</param>
        /// <returns>Error Data</returns>
        EmptyInfo GetEmptyInfo(
            InternetEmptyViewType emptyType);
    }
}
