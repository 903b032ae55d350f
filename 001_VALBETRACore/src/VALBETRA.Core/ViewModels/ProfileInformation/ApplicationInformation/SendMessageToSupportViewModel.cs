/*
 * Lets the user type a free-text message and send it to support as feedback. The send command is a
 * busy-wrapped command built from three parts. A pre-check rejects an empty or whitespace-only
 * message with an alert. The send step posts the text and, on success, confirms with an alert and
 * closes the screen. A separate handler shows the failure alert.
 */
using VALBETRA.Core.Resources;
using VALBETRA.Core.Units.ProfileInformation.API.Interfaces;
using VALBETRA.Core.ViewModels.Abstract;
using MvvmCross.Commands;
using System;
using System.Threading.Tasks;

namespace VALBETRA.Core.ViewModels.ProfileInformation.ApplicationInformation
{
    public class SendMessageToSupportViewModel : BaseViewModel
    {
        #region Services

        private readonly IFeedbackApiService _feedbackApiService;

        #endregion


        #region Properties

        private string _messageText;
        public string MessageText
        {
            get => _messageText;
            set => SetProperty(ref _messageText, value);
        }


        public IMvxAsyncCommand SendMessageCommand { get; }

        #endregion

        public SendMessageToSupportViewModel(IFeedbackApiService feedbackApiService)
        {
            _feedbackApiService = feedbackApiService;

            // The pre-check and error callbacks are given to the wrapper together with the send
            // step, so the send step does not show failure alerts itself.
            SendMessageCommand = ServerCommandWrapperService.GetWithBusyCommand(SendMessage, SendMessagePreCheck, SendMessageError);
        }


        #region Methods

        /// <summary>
        /// Returns false without an alert when the API call fails. The success alert is awaited
        /// before closing, so the user sees the confirmation on this screen.
        /// </summary>
        private async Task<bool> SendMessage()
        {
            var req = await _feedbackApiService.AddFeedbackRequest(_messageText);
            if (!req.OperationSucceeded)
                return false;

            await AsyncAlertFromResources("FeedbackSendedSuccesfullyString");
            await NavigationService.Close(this);
            return true;
        }

        /// <summary>
        /// Whitespace-only text counts as empty here. For example, "   " is rejected with the
        /// "TypeYourMessageString" alert and nothing is sent.
        /// </summary>
        private async Task<bool> SendMessagePreCheck()
        {
            if (string.IsNullOrWhiteSpace(MessageText))
            {
                await AsyncAlertFromResources("TypeYourMessageString");
                return false;
            }

            return true;
        }

        private async Task SendMessageError()
        {
            await AsyncAlertFromResources("CouldntAddFeedback");
        }

        #endregion
    }
}
