using System.Collections.Generic;
using System.Threading.Tasks;

namespace VALBETRA.Core.Units.Publications.Services.Abstractions
{
    using VALBETRA.Core.Common.Models;
    using VALBETRA.Core.Common.Models.ViewModelParameters;
    using VALBETRA.Core.Units.Messenger.DbViews;
    using VALBETRA.Core.Units.Publications.Enums;
    using VALBETRA.Core.Units.Publications.Models;
    using VALBETRA.Core.Units.Users.Models;

    /// <summary>
    /// Permission checks and group lookups used before a publication is created or answered. The
    /// creation checks are asynchronous and return a PublicationCreateDisabledReason alongside the
    /// result. CanAnswerPublication is synchronous, so an implementation has to decide from data it
    /// already holds, without awaiting anything.
    /// </summary>
    public interface IPublicationActionsService
    {

        /// <summary>
        ///     Checks if current user can create publication by given type
        /// </summary>
        /// <param name="publicationsType">Publication type, to create</param>
        /// <returns>Whether is allowed</returns>
        Task<(bool IsAllowed, PublicationCreateDisabledReason disabledReason)> CanCreatePublicationByType(
            PublicationsType publicationsType);


        /// <summary>
        ///     Gets the types of publications allowed to be created by the current user
        /// </summary>
        /// <returns>List of allowed publications for creation</returns>
        Task<(IEnumerable<PublicationsType> PublicationsTypes, PublicationCreateDisabledReason
            isPublicationsTypeRestricted)> GetPublicationTypesAllowedToCreate();


        /// <summary>
        ///     Gets the list of groups ( short groups view ) allowed to create publications.
        ///     If there is only one group ( the main one, always there ), then the returned list is empty
        ///     so that the view model does not create a window asking to which group to send
        /// </summary>
        /// <param name="publicationsType">Publication type</param>
        /// <returns>List of groups in short, suitable for filtering and displaying on the View Model</returns>
        Task<List<ShortGroupView>> GetGroupsForCreatePublication(PublicationsType publicationsType);

        /// <summary>
        ///     Checks whether publication will be allowed for response
        /// </summary>
        /// <param name="groupId">"Group id which contains publication</param>
        /// <param name="publicationsType">Publication type</param>
        /// <returns>Whether is allowed</returns>
        bool CanAnswerPublication(string groupId, PublicationsType publicationsType);
    }
}
