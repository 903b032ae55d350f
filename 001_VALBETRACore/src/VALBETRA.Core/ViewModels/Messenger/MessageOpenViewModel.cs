/*
 * Shows one message together with its action menu. Prepare deserializes the message and builds its
 * actions through ActionHelper, taking whether it is in a conversation into account. Choosing an
 * action closes the screen and returns that action as the result. The More command toggles an
 * expanded state, and photo messages can be opened full screen.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using VALBETRA.Core.Units.Files.Enums;
using VALBETRA.Core.Units.Messenger.Enums;
using VALBETRA.Core.Units.Messenger.Helpers;
using VALBETRA.Core.Units.Messenger.Models.Payloads;
using VALBETRA.Core.Units.Messenger.Models.POCO;
using VALBETRA.Core.ViewModels.Abstract;
using VALBETRA.Core.ViewModels.Media;
using MvvmCross.ViewModels;
using System.Windows.Input;

namespace VALBETRA.Core.ViewModels.Messenger
{
    public class MessageOpenViewModel : BaseViewModel
    {
        /// <summary>
        /// Backs MoreOpened, which MoreClicked flips on each tap.
        /// </summary>
        private bool _moreOpened;

        public MessageOpenViewModel()
        {
            MoreCommand = ServerCommandWrapperService.GetParallelCommand(MoreClicked);
            SelectionChangedCommand = ServerCommandWrapperService.GetParallelCommand<ActionTypeEnum>(SelectionChanged);
            ShowFullPhotoCommand = ServerCommandWrapperService.GetParallelCommand(ShowFullPhoto);
        }

        public ICommand MoreCommand { get; }
        public ICommand SelectionChangedCommand { get; }
        public ICommand ShowFullPhotoCommand { get; }

        public List<ActionTypeEnum> ItemsSource { get; set; }
        public ReplyToMessagePOCO Message { get; set; }
        public bool MoreOpened
        {
            get => _moreOpened;
            set => SetProperty(ref _moreOpened, value);
        }

        public override void Prepare(ViewModelParameter parameter)
        {
            base.Prepare(parameter);
            Message = parameter.Deserialize<ReplyToMessagePOCO>();

            // Reads Message right after deserializing, so the parameter must contain a message.
            ItemsSource = ActionHelper.GetMessageMenuActions(Message, Message.IsInConversation);
        }
        private void MoreClicked()
        {
            MoreOpened = !MoreOpened;
        }

        private async Task SelectionChanged(ActionTypeEnum actionType)
        {
            // The chosen action is returned as the close result for the caller to handle.
            await NavigationService.Close(this, new ViewModelResult(actionType));
        }

        private async Task ShowFullPhoto()
        {
            // Only PHOTO messages continue. A payload that is not a PhotoPayload, or one with an
            // empty ImageUrl, also ends here without navigating.
            if (Message.MessageType != ContentType.PHOTO)
                return;

            string imageCode = (Message.Payload as PhotoPayload)?.ImageUrl;
            
            if (string.IsNullOrEmpty(imageCode))
                return;

            // Navigation runs in the blocked parallel wrapper.
            await ServerCommandWrapperService.ServerCommandWrapperParallelBlocked(async () =>
            {
                await NavigationService.Navigate<FullScreenPhotoViewModel, ViewModelParameter>(new ViewModelParameter(imageCode));
            });
        }
    }
}
