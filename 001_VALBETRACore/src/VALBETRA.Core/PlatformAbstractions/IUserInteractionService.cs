/*
 * Gives the core one way to ask the user something, whatever the platform draws.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using VALBETRA.Core.Common.Models.UserInteraction;

namespace VALBETRA.Core.PlatformAbstractions
{
    /// <summary>
    /// Dialogs, selectors and toasts that the platform shows.
    /// </summary>
    public interface IUserInteractionService
    {
        void ShowToast(string message);

        /// <summary>
        /// The default button texts are fixed English strings, so a caller wanting translated
        /// buttons must pass them.
        /// </summary>
        Task<bool> ConfirmAsync(string message, string title = "", string okButton = "OK", string cancelButton = "Cancel", bool cancellable = true);

        Task AlertAsync(string message, string title = "", string okButton = "OK");

        Task<InputResponse> InputAsync(string message, string placeholder = null, string title = null, string okText = "OK", string cancelText = "Cancel", string initialText = null);

        /// <summary>
        /// Returns nothing: the picked item reaches the caller only through the selector callback.
        /// </summary>
        void Selector(List<SelectorItem> items, Action<SelectorItem> selector, string title = null, string cancelButton = "Cancel", string message = null);
    }
}
