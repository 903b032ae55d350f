/*
 * Renders a file message sent by the current user in a recycler list: file name, size, an icon or
 * loading animation, and an optional description laid out with its own time and status. The
 * constructor looks up child views and defers MvvmCross bindings until a data context exists.
 * Those bindings route taps and long presses to the message's commands and push the payload's
 * loading status and size into the holder. Bind fills the name and description and picks the
 * layout. The status overrides toggle the upload and failure indicators and reapply the bubble
 * background and padding through SetViewCondition. The stored loading status is replayed when the
 * message returns to normal status, because the setter ignores it while the message is formed or
 * failed.
 */
using System.Linq;
using Android.Flexbox;
using Android.Views;
using AndroidX.ConstraintLayout.Widget;
using AndroidX.AppCompat.Widget;
using Bumptech.Glide;
using VALBETRA.Core.Units.Messenger.Enums;
using VALBETRA.Core.Units.Messenger.Helpers;
using VALBETRA.Core.Units.Messenger.Models.POCO;
using VALBETRA.Droid.Extensions;
using VALBETRA.Droid.Helpers;
using VALBETRA.Droid.Widgets;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.Views;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.ViewModels;
using Com.Airbnb.Lottie;
using Android.Widget;
using VALBETRA.Core.Units.Messenger.Models.FilePayloads;
using VALBETRA.Core.Units.Messenger.Models.Payloads;
using Android.Content;
using AndroidX.Core.Content;
using Android.Webkit;
using VALBETRA.Core.Helpers;
using AndroidX.RecyclerView.Widget;
using VALBETRA.Droid.Interfaces;
using Java.Util;
using Java.Lang.Reflect;

namespace VALBETRA.Droid.ViewHolders.Messages
{
    public class FileMessageMineViewHolder : BaseStatusMessageViewHolder, ISwipeableViewHolder
    {
        private readonly ConstraintLayout _messageContainer;
        private readonly ConstraintLayout _clFileMessagePayload;
        private readonly LikeMessageView _likeMessageView;
        private readonly TextView _tvFileName;
        private readonly TextView _tvFileSize;
        private readonly CustomImageView _ivFileImage;
        private readonly AppCompatImageView _ivFailedImage;
        private readonly LottieAnimationView _avDownloading;
        private readonly LottieAnimationView _avUploading;
        private readonly FlexboxLayout _clFlexBox;
        private readonly TextView _tvUserMessage;
        private readonly ConstraintLayout _clStatusTimeText;
        private readonly TextView _tvMessageTimeText;
        private readonly CustomImageView _ivMessageStatusText;

        public View BackgroundView { get; }
        public View ForegroundView { get; }
        /// <summary>
        /// Swiping is allowed only when the bound message offers a Reply action. A missing data
        /// context or a null action list yields false.
        /// </summary>
        public bool CanSwipe => (DataContext as MessagePOCO)?.ActionsForComment?.Contains(ActionTypeEnum.Reply) ?? false;
        /// <summary>
        /// Set by Bind and read again by SetNormalStatus, so the standalone time block stays
        /// consistent with the chosen layout after status changes.
        /// </summary>
        private bool WithDescription { get; set; }

        /// <summary>
        /// Holds the last bound value even when the setter skips the view updates, so
        /// SetNormalStatus can reapply it later.
        /// </summary>
        private FileLoadingStatus _fileLoadingStatus;
        public FileLoadingStatus FileLoadingStatus
        {
            get => _fileLoadingStatus;
            set
            {
                // Stored before the status guard so that a value arriving while the message is
                // formed or failed is not lost.
                _fileLoadingStatus = value;
                //if message is formed or unsent do not set file's status
                if (MessageStatus == MessageStatus.FORMED || MessageStatus == MessageStatus.FAILED)
                    return;
                // Maps the status to the visible icon or animation. Any status not listed falls to
                // the default branch, which stops the animation and shows the generic file icon.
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
                    default:
                        _avDownloading.CancelAnimation();
                        _avDownloading.Visibility = ViewStates.Gone;
                        _ivFileImage.Visibility = ViewStates.Visible;
                        _ivFileImage.ImageUrl = "res:messenger_file_message_file_icon";
                        break;
                }
            }
            
        }

        public FileMessageMineViewHolder(View itemView, IMvxAndroidBindingContext context) : base(itemView, context)
        {
            BackgroundView = itemView.FindViewById<View>(Resource.Id.v_right_swipe_indicator);
            _messageContainer = itemView.FindViewById<ConstraintLayout>(Resource.Id.cl_message_wrapper);
            ForegroundView = _messageContainer;

            _clFileMessagePayload = itemView.FindViewById<ConstraintLayout>(Resource.Id.cl_message_file_forwarded_message);

            _tvFileName = itemView.FindViewById<TextView>(Resource.Id.tv_file_name);
            _tvFileSize = itemView.FindViewById<TextView>(Resource.Id.tv_file_size);

            _ivFileImage = itemView.FindViewById<CustomImageView>(Resource.Id.iv_file_image);

            _ivFailedImage = itemView.FindViewById<AppCompatImageView>(Resource.Id.iv_failed_status);
            _avDownloading = itemView.FindViewById<LottieAnimationView>(Resource.Id.av_file_loading);
            _avUploading = itemView.FindViewById<LottieAnimationView>(Resource.Id.av_uploading);
            _likeMessageView = itemView.FindViewById<LikeMessageView>(Resource.Id.v_like);
            _likeMessageView.SetLikesCountPosition(LikesCountPosition.Bottom);
            _clFlexBox = itemView.FindViewById<FlexboxLayout>(Resource.Id.clFlexBox);
            _tvUserMessage = itemView.FindViewById<TextView>(Resource.Id.tvUserMessage);
            _clStatusTimeText = itemView.FindViewById<ConstraintLayout>(Resource.Id.clStatusTime_text);
            _tvMessageTimeText = itemView.FindViewById<TextView>(Resource.Id.tvMessageTime_text);
            _ivMessageStatusText = itemView.FindViewById<CustomImageView>(Resource.Id.ivMessageStatus_text);
            // Bindings are created once the data context is available. The set is typed on
            // BaseMessageViewHolder so that the Click and LongClick property names resolve against
            // the base class.
            context.DelayBind(() =>
            {
                var set = this.CreateBindingSet<BaseMessageViewHolder, MessagePOCO>();
                set.Bind(_clFileMessagePayload).For(nameof(BaseMessageViewHolder.Click))
                    .To(vm => vm.FileMessageActionCommand);
                set.Bind(_clFileMessagePayload).For(nameof(BaseMessageViewHolder.LongClick))
                    .To(nameof(MessagePOCO.ShowMenuCommand));
                // Binds this holder's own FileLoadingStatus property to the payload path, so the
                // setter above runs on every payload status change.
                set.Bind(this).For(nameof(FileLoadingStatus)).To($"{nameof(MessagePOCO.Payload)}.{nameof(FilePayload.FileLoadingStatus)}");
                set.Bind(_tvFileSize).To($"{nameof(MessagePOCO.Payload)}.{nameof(FilePayload.FileSize)}");
                set.Apply();
            });
        }

        public override void Bind(MessagePOCO message)
        {
            base.Bind(message);

            // A message whose payload is not a FilePayload, or has no File, gets only the base
            // binding. The name, description and layout views are left as they were.
            var filePayload = (message.Payload as FilePayload)?.File;
            if (filePayload == null)
                return;

            _tvFileName.Text = filePayload.Name;

            // A non-empty description switches from the standalone time block (ClStatusTime) to
            // the flex box, which holds the description text plus its own time and status.
            WithDescription = !string.IsNullOrEmpty(filePayload.Description);
            if (!WithDescription)
            {
                ClStatusTime.Visibility = ViewStates.Visible;
                _clFlexBox.Visibility = ViewStates.Gone;
            }
            else
            {
                ClStatusTime.Visibility = ViewStates.Gone;
                _clFlexBox.Visibility = ViewStates.Visible;
                _tvUserMessage.Text = filePayload.Description;
                _tvMessageTimeText.Text = message.MessageTime;
                // Runs after the description and time texts are assigned, because it measures the
                // rendered text widths.
                SetFlexDirection();
            }
        }

        /// <summary>
        /// The withHead argument is not read here. SetViewCondition takes the WithHeadBubble value
        /// from the base class.
        /// </summary>
        public override void SetWithHeadBubble(bool withHead)
        {
            SetViewCondition();
        }

        /// <summary>
        /// Failed state: shows the failure icon, stops the upload animation, and hides both the
        /// file icon and the inner time/status block.
        /// </summary>
        protected override void SetFailedStatus()
        {
            _ivFailedImage.Visibility = ViewStates.Visible;
            _avUploading.Visibility = ViewStates.Gone;
            _avUploading.CancelAnimation();
            _ivFileImage.Visibility = ViewStates.Gone;
            _ivMessageStatusText.Visibility = ViewStates.Gone;
            _clStatusTimeText.Visibility = ViewStates.Gone;
            SetViewCondition();
        }

        /// <summary>
        /// Formed state: the upload animation replaces the file icon, and the inner status icon is
        /// hidden while its time block stays visible. SetViewCondition then picks the formed
        /// background variant.
        /// </summary>
        protected override void SetFormedStatus()
        {
            _ivFailedImage.Visibility = ViewStates.Gone;
            _ivFileImage.Visibility = ViewStates.Gone;
            _avUploading.Visibility = ViewStates.Visible;
            _avUploading.PlayAnimation();
            _ivMessageStatusText.Visibility = ViewStates.Gone;
            _clStatusTimeText.Visibility = ViewStates.Visible;
            SetViewCondition();
        }

        /// <summary>
        /// Normal state clears the upload and failure indicators and restores the time and status
        /// views.
        /// </summary>
        protected override void SetNormalStatus()
        {
            SetViewCondition();
            _ivFailedImage.Visibility = ViewStates.Gone;
            _avUploading.Visibility = ViewStates.Gone;
            _avUploading.CancelAnimation();
            // Self-assignment replays the stored loading status into the views, now that the
            // formed/failed guard no longer blocks it.
            FileLoadingStatus = _fileLoadingStatus;
            // Mirrors the choice made in Bind: the standalone time block is shown only when there
            // is no description.
            ClStatusTime.Visibility = WithDescription ? ViewStates.Gone : ViewStates.Visible;
            _ivMessageStatusText.Visibility = ViewStates.Visible;
            _clStatusTimeText.Visibility = ViewStates.Visible;
        }

        protected override void SetStatusIndicator(Core.Units.Messenger.Enums.MessageStatus status)
        {
            base.SetStatusIndicator(status);

            // Copies the icon the base chose for the main status view into the inner status view,
            // so the description layout shows the same status.
            _ivMessageStatusText.ImageUrl = IvMessageStatus.ImageUrl;
        }

        /// <summary>
        /// Together with the two helpers, chooses among four backgrounds from two conditions: head
        /// bubble or not, and formed or any other status.
        /// </summary>
        private void SetViewCondition()
        {
            //if message has head change background and margins
            if (WithHeadBubble)
            {
                SetWithHeadBubbleBackground();
                return;
            }

            SetWithoutHeadBubbleBackground();
        }

        private void SetWithHeadBubbleBackground()
        {
            // Padding is 70dp at the start and 15dp at the end. The top is 10dp with a head bubble
            // and 2dp without one.
            _messageContainer.SetPaddingRelative(PixelsConverter.DpToPx(70), PixelsConverter.DpToPx(10), PixelsConverter.DpToPx(15), 0);

            if (MessageStatus == MessageStatus.FORMED)
            {
                _clFileMessagePayload.SetBackgroundResource(Resource.Drawable.ic_file_form_message_bg);
                return;
            }

            _clFileMessagePayload.SetBackgroundResource(Resource.Drawable.ic_file_message_bg);
        }

        private void SetWithoutHeadBubbleBackground()
        {
            _messageContainer.SetPaddingRelative(PixelsConverter.DpToPx(70), PixelsConverter.DpToPx(2), PixelsConverter.DpToPx(15), 0);

            if (MessageStatus == MessageStatus.FORMED)
            {
                _clFileMessagePayload.SetBackgroundResource(Resource.Drawable.ic_file_message_without_head_form_bg);
                return;
            }

            _clFileMessagePayload.SetBackgroundResource(Resource.Drawable.ic_file_message_without_head_bg);
        }

        /// <summary>
        /// Decides whether the inner time/status block sits beside the description (row) or below
        /// it, aligned to the end (column).
        /// </summary>
        private void SetFlexDirection()
        {
            int userMessageTextWidth = _tvUserMessage.GetTextWidth();

            FlexboxLayout.LayoutParams messageTimeParams = (FlexboxLayout.LayoutParams)_clStatusTimeText.LayoutParameters;

            const int ivWidth = 40;
            const int ivMargin = 12;
            int fileNameWidth = _tvFileName.GetTextWidth();
            // Estimated width of the file row: a 40 icon, a 12 margin, and the measured name
            // width.
            int fileMessageWidth = ivWidth + ivMargin + fileNameWidth;

            var leftMarginSwipeIndicator = PixelsConverter.DpToPx(70);
            var rightMarginForMessage = PixelsConverter.DpToPx(15);
            var iconSize = _likeMessageView.Visibility == ViewStates.Visible ? PixelsConverter.DpToPx(32) : 0;
            var paddingStart = PixelsConverter.DpToPx(24);
            // Caps the file row at the width left beside the bubble. The reserved space is 70dp
            // start, 15dp end, 32dp for the like view when it is visible, and 24dp padding. At a
            // scale of 2px per dp on a 1080px screen with likes visible, the cap is 1080 − 140 −
            // 30 − 64 − 48 = 798px.
            var maxFileMessageWidth = BaseMessageViewHolder.ScreenWidth - leftMarginSwipeIndicator - rightMarginForMessage - iconSize - paddingStart;

            if (fileMessageWidth > maxFileMessageWidth)
                fileMessageWidth = maxFileMessageWidth;

            int timeStatusMargin = PixelsConverter.DpToPx(16);
            int timeStatusWidth = PixelsConverter.DpToPx(32);
            int timeStatusPaddingStart = PixelsConverter.DpToPx(5);
            // Width the description needs when the time sits beside it: text width plus 16dp
            // margin, 32dp for time and status, and 5dp padding.
            int timeStatusFullWidth = userMessageTextWidth + timeStatusMargin + timeStatusWidth + timeStatusPaddingStart;
            int minMessageWidth = PixelsConverter.DpToPx(185);

            // Uses a column when the description contains a line break, or when the side-by-side
            // width exceeds both the file row and 185dp. At 2px per dp, a 500px need against a
            // 400px file row and a 370px minimum gives a column. Against a 600px file row it stays
            // a row.
            if (_tvUserMessage.Text.Contains("\n") || (timeStatusFullWidth > fileMessageWidth && timeStatusFullWidth > minMessageWidth))
            {
                messageTimeParams.AlignSelf = AlignSelf.FlexEnd;
                _clFlexBox.FlexDirection = FlexDirection.Column;
                // In a column, the description needs no end gap. The row branch below adds 8dp
                // between the text and the time.
                _tvUserMessage.SetPaddingRelative(0, 0, 0, 0);

                // Reassigning the layout parameters makes the flex box apply the changed
                // AlignSelf.
                _clStatusTimeText.LayoutParameters = messageTimeParams;
                return;
            }

            messageTimeParams.AlignSelf = AlignSelf.Center;
            _clFlexBox.FlexDirection = FlexDirection.Row;
            _tvUserMessage.SetPaddingRelative(0, 0, PixelsConverter.DpToPx(8), 0);

            _clStatusTimeText.LayoutParameters = messageTimeParams;
        }

        /// <summary>
        /// Besides the base cleanup, cancels any Glide load targeting the file icon before the
        /// holder is reused.
        /// </summary>
        public override void ClearImages()
        {
            base.ClearImages();
            Glide.With(ItemView.Context).Clear(_ivFileImage);
        }
    }
}
