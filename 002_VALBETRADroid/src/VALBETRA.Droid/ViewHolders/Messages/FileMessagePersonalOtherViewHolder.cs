/*
 * Renders a file message from another participant in a personal chat. It follows the same flow as
 * the sender-side holder, without any upload, failure or delivery-status handling. The constructor
 * looks up views and defers bindings that route taps to the file action command and push the
 * payload's loading status and size into the holder. Bind sets the file name and chooses between a
 * standalone time label and a flex-box description layout. SetWithHeadBubble sets padding and
 * background.
 */
using Android.Flexbox;
using Android.Views;
using AndroidX.ConstraintLayout.Widget;
using Bumptech.Glide;
using Com.Airbnb.Lottie;
using VALBETRA.Core.Units.Messenger.Enums;
using VALBETRA.Core.Units.Messenger.Models.FilePayloads;
using VALBETRA.Core.Units.Messenger.Models.POCO;
using VALBETRA.Core.Units.Messenger.Models.Payloads;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using VALBETRA.Droid.Widgets;
using VALBETRA.Droid.Helpers;
using VALBETRA.Core.Units.Messenger.Helpers;
using Android.Widget;
using VALBETRA.Droid.Extensions;
using VALBETRA.Droid.Interfaces;

namespace VALBETRA.Droid.ViewHolders.Messages
{
    public class FileMessagePersonalOtherViewHolder : BaseAvatarMessageViewHolder, ISwipeableViewHolder
    {
        private readonly ConstraintLayout _messageContainer;
        private readonly ConstraintLayout _clFileMessagePayload;
        private readonly TextView _tvFileName;
        private readonly TextView _tvFileSize;
        private readonly CustomImageView _ivFileImage;
        private readonly LottieAnimationView _avDownloading;
        private readonly FlexboxLayout _clFlexBox;
        private readonly TextView _tvUserMessage;
        private readonly TextView _tvMessageTimeText;

        public View BackgroundView { get; }
        public View ForegroundView { get; }
        /// <summary>
        /// Swiping is allowed only when the bound message offers a Reply action. A missing data
        /// context or a null action list yields false.
        /// </summary>
        public bool CanSwipe => (DataContext as MessagePOCO)?.ActionsForComment?.Contains(ActionTypeEnum.Reply) ?? false;
        private bool WithDescription { get; set; }
        /// <summary>
        /// Write-only binding target. With no message-status guard, every value is applied to the
        /// views immediately.
        /// </summary>
        public FileLoadingStatus FileLoadingStatus
        {
            set
            {
                // Same mapping as on the sender side: only NotLoaded, Downloading and
                // DownloadingFailed get their own branch.
                switch (value)
                {
                    case FileLoadingStatus.NotLoaded:
                        _ivFileImage.Visibility = ViewStates.Visible;
                        _ivFileImage.ImageUrl = "res:messenger_file_message_not_load_icon";
                        _avDownloading.Visibility = ViewStates.Gone;
                        break;
                    case FileLoadingStatus.Downloading:
                        _ivFileImage.Visibility = ViewStates.Gone;
                        _avDownloading.Visibility = ViewStates.Visible;
                        _avDownloading.PlayAnimation();
                        break;
                    case FileLoadingStatus.DownloadingFailed:
                        _avDownloading.CancelAnimation();
                        _avDownloading.Visibility = ViewStates.Gone;
                        _ivFileImage.Visibility = ViewStates.Visible;
                        _ivFileImage.ImageUrl = "res:messenger_file_message_failed_load_icon";
                        break;
                    // Any other status stops the download animation and shows the generic file
                    // icon.
                    default:
                        _avDownloading.CancelAnimation();
                        _avDownloading.Visibility = ViewStates.Gone;
                        _ivFileImage.Visibility = ViewStates.Visible;
                        _ivFileImage.ImageUrl = "res:messenger_file_message_file_icon";
                        break;
                }
            }
        }

        public FileMessagePersonalOtherViewHolder(View itemView, IMvxAndroidBindingContext context) : base(itemView, context)
        {
            BackgroundView = itemView.FindViewById<View>(Resource.Id.v_right_swipe_indicator);
            _messageContainer = itemView.FindViewById<ConstraintLayout>(Resource.Id.cl_message_wrapper);
            ForegroundView = _messageContainer;

            _clFileMessagePayload = itemView.FindViewById<ConstraintLayout>(Resource.Id.cl_message_file_forwarded_message);

            _tvFileName = itemView.FindViewById<TextView>(Resource.Id.tv_file_name);
            _tvFileSize = itemView.FindViewById<TextView>(Resource.Id.tv_file_size);

            _ivFileImage = itemView.FindViewById<CustomImageView>(Resource.Id.iv_file_image);

            _avDownloading = itemView.FindViewById<LottieAnimationView>(Resource.Id.av_file_loading);
            _clFlexBox = itemView.FindViewById<FlexboxLayout>(Resource.Id.clFlexBox);
            _tvUserMessage = itemView.FindViewById<TextView>(Resource.Id.tvUserMessage);
            _tvMessageTimeText = itemView.FindViewById<TextView>(Resource.Id.tvMessageTime_text);
            // Bindings are created once the data context exists. Unlike the sender side, no
            // long-press binding is made here.
            context.DelayBind(() =>
            {
                var set = this.CreateBindingSet<BaseMessageViewHolder, MessagePOCO>();
                set.Bind(_clFileMessagePayload).For(nameof(BaseMessageViewHolder.Click))
                    .To(vm => vm.FileMessageActionCommand);
                // Binds this holder's FileLoadingStatus to the payload path, so the setter runs on
                // each payload status change.
                set.Bind(this).For(nameof(FileLoadingStatus)).To($"{nameof(MessagePOCO.Payload)}.{nameof(FilePayload.FileLoadingStatus)}");
                set.Bind(_tvFileSize).To($"{nameof(MessagePOCO.Payload)}.{nameof(FilePayload.FileSize)}");
                set.Apply();
            });
        }

        public override void Bind(MessagePOCO message)
        {
            base.Bind(message);

            // Without a FilePayload carrying a File, only the base binding runs. The name and
            // description views keep their previous content.
            var filePayload = (message.Payload as FilePayload)?.File;
            if (filePayload == null)
                return;

            _tvFileName.Text = filePayload.Name;

            // A non-empty description hides the base time label (TvMessageTime) and shows the flex
            // box with the description and its own time.
            WithDescription = !string.IsNullOrEmpty(filePayload.Description);
            if (!WithDescription)
            {
                TvMessageTime.Visibility = ViewStates.Visible;
                _clFlexBox.Visibility = ViewStates.Gone;
            }
            else
            {
                TvMessageTime.Visibility = ViewStates.Gone;
                _clFlexBox.Visibility = ViewStates.Visible;
                _tvUserMessage.Text = filePayload.Description;
                _tvMessageTimeText.Text = message.MessageTime;
                // Called after the texts are set, because it measures their rendered widths.
                SetFlexDirection();
            }
        }

        public override void SetWithHeadBubble(bool withHead)
        {
            // The base runs first, then padding and background are set. Padding is 15dp at the
            // start and 80dp at the end; the top is 10dp with a head bubble and 2dp without.
            base.SetWithHeadBubble(withHead);

            if (withHead)
            {
                _messageContainer.SetPaddingRelative(PixelsConverter.DpToPx(15), PixelsConverter.DpToPx(10), PixelsConverter.DpToPx(80), 0);
                _clFileMessagePayload.SetBackgroundResource(Resource.Drawable.ic_file_message_other_bg);
            }
            else
            {
                _messageContainer.SetPaddingRelative(PixelsConverter.DpToPx(15), PixelsConverter.DpToPx(2), PixelsConverter.DpToPx(80), 0);
                _clFileMessagePayload.SetBackgroundResource(Resource.Drawable.ic_file_message_without_head_other_bg);
            }
        }

        /// <summary>
        /// Same row-or-column decision as on the sender side, using this layout's margins and a
        /// time label without a status icon.
        /// </summary>
        private void SetFlexDirection()
        {
            int userMessageTextWidth = _tvUserMessage.GetTextWidth();

            FlexboxLayout.LayoutParams messageTimeParams = (FlexboxLayout.LayoutParams)_tvMessageTimeText.LayoutParameters;

            const int ivWidth = 40;
            const int ivMargin = 12;
            int fileNameWidth = _tvFileName.GetTextWidth();
            // Estimated file row width: a 40 icon, a 12 margin, and the measured name width.
            int fileMessageWidth = ivWidth + ivMargin + fileNameWidth;

            var leftMarginSwipeIndicator = PixelsConverter.DpToPx(15);
            var rightMarginForMessage = PixelsConverter.DpToPx(80);
            var paddingStart = PixelsConverter.DpToPx(24);
            var paddingEnd = PixelsConverter.DpToPx(36);
            var avatarWidth = PixelsConverter.DpToPx(12);
            // Caps the file row by subtracting 15dp, 80dp, 24dp, 36dp and 12dp from the screen
            // width. At 2px per dp on a 1080px screen, the cap is 1080 − 30 − 160 − 48 − 72 − 24 =
            // 746px.
            var maxFileMessageWidth = BaseMessageViewHolder.ScreenWidth - leftMarginSwipeIndicator - rightMarginForMessage - paddingStart - paddingEnd - avatarWidth;

            if (fileMessageWidth > maxFileMessageWidth)
                fileMessageWidth = maxFileMessageWidth;

            int timeStatusWidth = PixelsConverter.DpToPx(32);
            // Only the time label's 32dp is added to the description width; no margin or padding
            // is counted here.
            int timeStatusFullWidth = userMessageTextWidth + timeStatusWidth;
            int minMessageWidth = PixelsConverter.DpToPx(185);

            // Column when the description has a line break, or when its side-by-side width exceeds
            // both the capped file row and 185dp. At 2px per dp, a 420px need against a 300px row
            // and a 370px minimum gives a column.
            if (_tvUserMessage.Text.Contains("\n") || (timeStatusFullWidth > fileMessageWidth && timeStatusFullWidth > minMessageWidth))
            {
                messageTimeParams.AlignSelf = AlignSelf.FlexEnd;
                _clFlexBox.FlexDirection = FlexDirection.Column;
                _tvUserMessage.SetPaddingRelative(0, 0, 0, 0);

                // Reassigning the layout parameters makes the flex box apply the changed
                // AlignSelf.
                _tvMessageTimeText.LayoutParameters = messageTimeParams;
                return;
            }

            messageTimeParams.AlignSelf = AlignSelf.Center;
            _clFlexBox.FlexDirection = FlexDirection.Row;
            _tvUserMessage.SetPaddingRelative(0, 0, PixelsConverter.DpToPx(8), 0);

            _tvMessageTimeText.LayoutParameters = messageTimeParams;
        }

        public override void ClearImages()
        {
            base.ClearImages();
            // Besides the base cleanup, cancels any Glide load targeting the file icon before the
            // holder is reused.
            Glide.With(ItemView.Context).Clear(_ivFileImage);
        }
    }
}
