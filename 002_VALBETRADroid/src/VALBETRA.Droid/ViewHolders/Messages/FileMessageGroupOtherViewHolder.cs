/*
 * Displays a file message row with the file name, its size, a status icon or download animation,
 * and an optional description with its own time label. Bindings set up in the constructor supply
 * the file action command, the loading status and the size from the payload. Bind writes the name
 * and description and decides where the time appears. When there is a description,
 * SetFlexDirection measures the texts against the screen width and places the description and time
 * either side by side or stacked.
 */
using Android.Flexbox;
using Android.Views;
using Android.Widget;
using AndroidX.ConstraintLayout.Widget;
using Bumptech.Glide;
using Com.Airbnb.Lottie;
using VALBETRA.Core.Units.Messenger.Enums;
using VALBETRA.Core.Units.Messenger.Models.FilePayloads;
using VALBETRA.Core.Units.Messenger.Models.POCO;
using VALBETRA.Core.Units.Messenger.Models.Payloads;
using VALBETRA.Droid.Extensions;
using VALBETRA.Droid.Helpers;
using VALBETRA.Droid.Interfaces;
using VALBETRA.Droid.Widgets;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Commands;
using MvvmCross.Platforms.Android.Binding.BindingContext;

namespace VALBETRA.Droid.ViewHolders.Messages
{
    public class FileMessageGroupOtherViewHolder : BaseNameMessageViewHolder, ISwipeableViewHolder
    {
        private readonly ConstraintLayout _messageContainer;
        private readonly ConstraintLayout _clFileMessage;
        private readonly LikeMessageView _likeMessageView;
        private readonly TextView _tvFileName;
        private readonly TextView _tvFileSize;
        private readonly CustomImageView _ivFileImage;
        private readonly LottieAnimationView _avDownloading;
        private readonly FlexboxLayout _clFlexBox;
        private readonly TextView _tvUserMessage;
        private readonly TextView _tvMessageTimeText;
        /// <summary>
        /// False when the data context is not a MessagePOCO or has no action list. Otherwise it is
        /// true only if Reply is among the message's actions.
        /// </summary>
        public bool CanSwipe => (DataContext as MessagePOCO)?.ActionsForComment?.Contains(ActionTypeEnum.Reply) ?? false;
        public View BackgroundView { get; }
        public View ForegroundView { get; }
        private bool WithDescription { get; set; }

        /// <summary>
        /// This property is write-only and driven by the binding to Payload.FileLoadingStatus.
        /// NotLoaded and DownloadingFailed each show their own icon, and Downloading hides the icon
        /// and plays the Lottie animation. Any other status stops the animation and shows the plain
        /// file icon. In every branch exactly one of the icon and the animation is visible.
        /// </summary>
        public FileLoadingStatus FileLoadingStatus
        {
            set
            {
                if (value == FileLoadingStatus.NotLoaded)
                {
                    _ivFileImage.Visibility = ViewStates.Visible;
                    _ivFileImage.ImageUrl = "res:messenger_file_message_not_load_icon";
                    _avDownloading.Visibility = ViewStates.Gone;
                }
                else if (value == FileLoadingStatus.Downloading)
                {
                    _ivFileImage.Visibility = ViewStates.Gone;
                    _avDownloading.Visibility = ViewStates.Visible;
                    _avDownloading.PlayAnimation();
                }
                else if (value == FileLoadingStatus.DownloadingFailed)
                {
                    _avDownloading.CancelAnimation();
                    _avDownloading.Visibility = ViewStates.Gone;
                    _ivFileImage.Visibility = ViewStates.Visible;
                    _ivFileImage.ImageUrl = "res:messenger_file_message_failed_load_icon";
                }
                else
                {
                    _avDownloading.CancelAnimation();
                    _avDownloading.Visibility = ViewStates.Gone;
                    _ivFileImage.Visibility = ViewStates.Visible;
                    _ivFileImage.ImageUrl = "res:messenger_file_message_file_icon";
                }
            }
        }

        public FileMessageGroupOtherViewHolder(View itemView, IMvxAndroidBindingContext context) : base(itemView, context)
        {
            // The delete-action background and the message container are exposed as the swipe
            // background and foreground views.
            BackgroundView = itemView.FindViewById<View>(Resource.Id.v_background_delete_action);
            _messageContainer = itemView.FindViewById<ConstraintLayout>(Resource.Id.cl_message_container);
            ForegroundView = _messageContainer;
            _clFileMessage = itemView.FindViewById<ConstraintLayout>(Resource.Id.cl_file_message);
            _likeMessageView = itemView.FindViewById<LikeMessageView>(Resource.Id.lv_like_message_view);
            _likeMessageView.SetLikesCountPosition(LikesCountPosition.Bottom);
            _tvFileName = itemView.FindViewById<TextView>(Resource.Id.tv_file_name);
            _tvFileSize = itemView.FindViewById<TextView>(Resource.Id.tv_file_size);
            _ivFileImage = itemView.FindViewById<CustomImageView>(Resource.Id.iv_file_image);
            _avDownloading = itemView.FindViewById<LottieAnimationView>(Resource.Id.av_download);
            _clFlexBox = itemView.FindViewById<FlexboxLayout>(Resource.Id.cl_flex_box);
            _tvUserMessage = itemView.FindViewById<TextView>(Resource.Id.tv_comment_user_message);
            _tvMessageTimeText = itemView.FindViewById<TextView>(Resource.Id.tv_message_time_text);
            
            // File size and loading status come from bindings to payload paths, while the name and
            // description are set only in Bind.
            context.DelayBind(() =>
            {
                var set = this.CreateBindingSet<BaseMessageViewHolder, MessagePOCO>();
                set.Bind(_clFileMessage).For("Click").To(vm => vm.FileMessageActionCommand);
                set.Bind(this).For("FileLoadingStatus").To("Payload.FileLoadingStatus");
                set.Bind(_tvFileSize).To("Payload.FileSize");
                set.Apply();
            });
        }

        public override void Bind(MessagePOCO message)
        {
            base.Bind(message);

            var file = (message.Payload as FilePayload)?.File;
            // A message without a FilePayload or file stops here, after the base time and reply
            // binding, leaving the file views as they were.
            if (file == null) return;

            _tvFileName.Text = file.Name;

            // Without a description, the shared time label is shown and the flexbox is hidden.
            // With one, the time moves into the flexbox's own label next to the description.
            WithDescription = !string.IsNullOrEmpty(file.Description);
            if (!WithDescription)
            {
                TvMessageTime.Visibility = ViewStates.Visible;
                _clFlexBox.Visibility = ViewStates.Gone;
            }
            else
            {
                TvMessageTime.Visibility = ViewStates.Gone;
                _clFlexBox.Visibility = ViewStates.Visible;
                _tvUserMessage.Text = file.Description;
                _tvMessageTimeText.Text = message.MessageTime;
                // This call must come after both texts are assigned, because it measures the
                // description and file name widths.
                SetFlexDirection();
            }
        }

        /// <summary>
        /// Same top-padding and background switch as the deleted-message holder, but with 60dp of
        /// end padding.
        /// </summary>
        public override void SetWithHeadBubble(bool withHead)
        {
            base.SetWithHeadBubble(withHead);

            if (withHead)
            {
                _messageContainer.SetPaddingRelative(
                    PixelsConverter.DpToPx(15),
                    PixelsConverter.DpToPx(10),
                    PixelsConverter.DpToPx(60),
                    0);
                _clFileMessage.SetBackgroundResource(Resource.Drawable.message_with_head_background_other);
            }
            else
            {
                _messageContainer.SetPaddingRelative(
                    PixelsConverter.DpToPx(15),
                    PixelsConverter.DpToPx(2),
                    PixelsConverter.DpToPx(60),
                    0);
                _clFileMessage.SetBackgroundResource(Resource.Drawable.message_withot_head_background_other);
            }
        }

        private void SetFlexDirection()
        {
            // Decides whether the time fits on the description's line. maxWidth is the bubble
            // width implied by the file name: fixed terms of 40 and 12 pixels plus the name's text
            // width. It is then capped by maxTextWidth, which is the screen width minus the
            // container paddings and the avatar margins.
            var textMessageWidth = _tvUserMessage.GetTextWidth();

            var lp = (FlexboxLayout.LayoutParams) _tvMessageTimeText.LayoutParameters;
            var avatarPadding = 40; // 15+25 in pixels. Padding to avatar and width of avatar
            var margin = 12; // Pixels. Margin to avatar
            var fileNameTextWidth = _tvFileName.GetTextWidth();
            var maxWidth = avatarPadding + margin + fileNameTextWidth;

            var paddingStart = PixelsConverter.DpToPx(15);        //container padding dp
            var paddingEnd = PixelsConverter.DpToPx(60);          //container padding dp
            var innerPadding = PixelsConverter.DpToPx(32);        //container padding dp    
            var bubblesMarginStart = PixelsConverter.DpToPx(24);  //avatar width
            var bubblesMarginEnd = PixelsConverter.DpToPx(36);    //avatar width + messages container innerPadding
            var bubblesMargin = PixelsConverter.DpToPx(12);       //padding between avatar and message
            // Where DpToPx returns its input, a 1080-pixel screen gives 1080 - 15 - 60 - 32 - 24 -
            // 36 - 12 = 901.
            var maxTextWidth = ScreenWidth - paddingStart - paddingEnd - innerPadding
                               - bubblesMarginStart - bubblesMarginEnd - bubblesMargin;

            if (maxWidth > maxTextWidth)
                maxWidth = maxTextWidth;

            var paddingLeft = PixelsConverter.DpToPx(32);
            var commentMinWidth = textMessageWidth + paddingLeft;
            var paddingRight = PixelsConverter.DpToPx(185);  

            // The layout is stacked when the description contains a line break, or when the
            // description width plus 32dp exceeds both maxWidth and 185dp. Example, with DpToPx
            // returning its input: a 300-pixel file name gives maxWidth 352. A 400-pixel
            // description then gives 432, which is over both, so the time drops below it, aligned
            // to the end. A 100-pixel description gives 132 and stays in a row.
            if (_tvUserMessage.Text.Contains("\n") || (commentMinWidth > maxWidth && commentMinWidth > paddingRight))
            {
                lp.AlignSelf = AlignItems.FlexEnd;
                _clFlexBox.FlexDirection = FlexDirection.Column;
                _tvUserMessage.SetPaddingRelative(0, 0, 0,0);
                _tvMessageTimeText.LayoutParameters = lp;
            }
            else
            {
                lp.AlignSelf = AlignItems.Center;
                _clFlexBox.FlexDirection = FlexDirection.Row;
                // In the row layout, 8dp of end padding separates the description from the time.
                // The stacked branch resets it to zero because the recycled view may still carry
                // it.
                var commentPaddingEnd = PixelsConverter.DpToPx(8);
                _tvUserMessage.SetPaddingRelative(0, 0, commentPaddingEnd, 0);
                _tvMessageTimeText.LayoutParameters = lp;
            }
        }

        public override void ClearImages()
        {
            base.ClearImages();
            // Clears any Glide request on the file icon view so the recycled row does not keep an
            // earlier image.
            Glide.With(ItemView.Context).Clear(_ivFileImage);
        }
    }
}
