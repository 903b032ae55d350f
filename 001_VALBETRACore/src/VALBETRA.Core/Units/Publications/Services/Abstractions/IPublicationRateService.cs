using System.Threading.Tasks;

namespace VALBETRA.Core.Units.Publications.Services.Abstractions
{
    using VALBETRA.Core.Units.Publications.Enums;

    /// <summary>
    /// Returns a plain Task, so the caller gets no result value back.
    /// </summary>
    public interface IPublicationRateService
    {

        /// <param name="publicationId">Unique publication ID</param>
        /// <param name="rateType">Rate type (like or dislike)</param>
        Task RatePublication(string publicationId, RateType rateType);
    }
}
