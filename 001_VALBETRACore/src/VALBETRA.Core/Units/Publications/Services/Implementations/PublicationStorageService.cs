/*
 * Keeps the publications list in memory and writes every assignment to settings under the key
 * "Publications". The stored list is loaded once, when the service is built.
 */
using System.Collections.Generic;
using VALBETRA.Core.PlatformAbstractions;
using VALBETRA.Core.Units.Publications.Services.Abstractions;

namespace VALBETRA.Core.Units.Publications.Services.Implementations
{
    public class PublicationStorageService : IPublicationStorageService
    {
        #region -- Private fields - creation, constructor --

        private readonly ISettingsBaseService _settingsBaseService;

        private List<Units.Publications.Models.Publication> _publications;

        #endregion

        #region -- Public properties - creation, constructor --

        public PublicationStorageService(ISettingsBaseService settingsBaseService)
        {
            _settingsBaseService = settingsBaseService;
            // Loaded only here, so later changes made directly in settings are not seen by this
            // instance.
            _publications = _settingsBaseService.Get<List<Units.Publications.Models.Publication>>(null, "Publications");
        }

        public List<Units.Publications.Models.Publication> Publications
        {
            get => _publications;
            // Only replacing the list saves it. Adding to or removing from the returned list
            // changes memory but not settings until the property is assigned again.
            set
            {
                _publications = value;
                _settingsBaseService.Set(value, "Publications");
            }
        }
        #endregion

        #region -- Public methods --

        /// <summary>
        /// Goes through the setter, so null is written to settings as well as to memory.
        /// </summary>
        public void Clear() => Publications = null;

        #endregion
    }
}
