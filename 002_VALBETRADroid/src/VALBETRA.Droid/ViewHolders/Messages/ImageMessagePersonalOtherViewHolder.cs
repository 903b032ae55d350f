/*
 * Shows an image message from another participant as a swipeable row, with an optional caption
 * under the image. Bind loads the image URLs and sets the aspect ratio from the payload's height
 * coefficient. It stores HeightCoefficient and WithDescription and only then calls
 * SetWithHeadBubble, which reads both to pick end padding and corner radii, so that order matters.
 * With a caption, a flexbox shows the text plus its own time, and SetFlexDirection places the time
 * beside or below the text. Click, long-click and image-loaded events go to the message's commands
 * through delayed binding, and ClearImages cancels the Glide load before reuse.
 */
using Android.Flexbox;
using Android.Views;
using Android.Widget;
using AndroidX.ConstraintLayout.Widget;
using AndroidX.RecyclerView.Widget;
using Bumptech.Glide;
using VALBETRA.Core.Common.Extensions;
using VALBETRA.Core.Units.Messenger.Enums;
using VALBETRA.Core.Units.Messenger.Models.Payloads;
using VALBETRA.Core.Units.Messenger.Models.POCO;
using VALBETRA.Droid.Extensions;
using VALBETRA.Droid.Helpers;
using VALBETRA.Droid.Interfaces;
using VALBETRA.Droid.Widgets;
using De.Hdodenhof.CircleImageView;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using System.Globalization;

namespace VALBETRA.Droid.ViewHolders.Messages
{
    public class ImageMessagePersonalOtherViewHolder : BaseAvatarMessageViewHolder, ISwipeableViewHolder
    {
        public View BackgroundView { get; }

        public View ForegroundView { get; }

        private readonly ConstraintLayout _messageContainer;

        private readonly View _clImageMessageBorder;

        private readonly RoundedView _clImageMessagePayload;

        private readonly CustomImageView _ivUserMessageImage;

        private readonly ConstraintLayout _replyContainer;

        private readonly FlexboxLayout _clFlexBox;
        private readonly TextView _tvUserMessage;
        private readonly TextView _tvMessageTimeText;

        /// <summary>
        /// This is null when the payload is not a PhotoPayload; SetWithHeadBubble reads it to widen
        /// the end padding for tall images.
        /// </summary>
        private float? HeightCoefficient { get; set; }

        private bool WithDescription { get; set; }

        /// <summary>
        /// The top-left corner is square for replies or head bubbles, the top-right only for
        /// replies, and both bottom corners when a caption is present; every other corner is 12dp.
        /// </summary>
        private int TopLeftCorner => IsReply || WithHeadBubble ? 0 : PixelsConverter.DpToPx(12);
        private int TopRightCorner => IsReply ? 0 : PixelsConverter.DpToPx(12);
        private int BottomLeftCorner => WithDescription ? 0 : PixelsConverter.DpToPx(12);
        private int BottomRightCorner => WithDescription ? 0 : PixelsConverter.DpToPx(12);

        /// <summary>
        /// Swiping is allowed only when the data context is a MessagePOCO whose actions include
        /// Reply; a null action list or another context type yields false.
        /// </summary>
        public bool CanSwipe => (DataContext as MessagePOCO)?.ActionsForComment?.Contains(ActionTypeEnum.Reply) == true;

        public ImageMessagePersonalOtherViewHolder(View itemView, IMvxAndroidBindingContext context) : base(itemView, context)
        {
            BackgroundView = itemView.FindViewById<View>(Resource.Id.clMessageBackground);
            _messageContainer = itemView.FindViewById<ConstraintLayout>(Resource.Id.messageContainer);
            // The message container serves as the swipe foreground and clMessageBackground is the
            // view revealed behind it.
            ForegroundView = _messageContainer;
            _clImageMessageBorder = itemView.FindViewById<View>(Resource.Id.clImageMessageBorder);
            _clImageMessagePayload = itemView.FindViewById<RoundedView>(Resource.Id.clImageMessagePayload);
            _ivUserMessageImage = itemView.FindViewById<CustomImageView>(Resource.Id.ivUserMessageImage);
            _replyContainer = itemView.FindViewById<ConstraintLayout>(Resource.Id.replyContainer);
            _clFlexBox = itemView.FindViewById<FlexboxLayout>(Resource.Id.clFlexBox);
            _tvUserMessage = itemView.FindViewById<TextView>(Resource.Id.tvUserMessage);
            _tvMessageTimeText = itemView.FindViewById<TextView>(Resource.Id.tvMessageTimeText);

            context.DelayBind(BindView);
        }

        public override void Bind(MessagePOCO message)
        {
            base.Bind(message);

            var photoPayload = message.Payload as PhotoPayload;

            _ivUserMessageImage.EnableImageInteraction = true;
            _ivUserMessageImage.ScaleType = ImageView.ScaleType.CenterCrop;
            _ivUserMessageImage.Placeholder = "res:placeholder_image";
            // The null-conditional stops the whole chain, so both the preload URI and the main URI
            // are null when the payload is not a photo.
            _ivUserMessageImage.LoadingPlaceholderImagePath = photoPayload?.ImageUrl.GetPreloadImageUri();
            _ivUserMessageImage.ImageUrl = photoPayload?.ImageUrl.GetMiddleImageUri();

            var param = (ConstraintLayout.LayoutParams)_clImageMessagePayload.LayoutParameters;
            // The ConstraintLayout ratio string is width:height and is formatted with the
            // invariant culture so the decimal separator stays a dot; coefficient 1.25 gives
            // "1:1.25", and a missing one gives "1:0.70".
            param.DimensionRatio = $"1:{(photoPayload?.HeightCoefficient ?? 0.7f).ToString("0.00", CultureInfo.InvariantCulture)}";
            _clImageMessagePayload.LayoutParameters = param;

            // This is stored before SetWithHeadBubble so the end padding computed there uses this
            // message's coefficient, not the previous row's.
            HeightCoefficient = photoPayload?.HeightCoefficient;

            WithDescription = !string.IsNullOrEmpty(photoPayload.Description);

            // The current head flag is reapplied so the padding and corners pick up the new
            // coefficient and caption state.
            SetWithHeadBubble(WithHeadBubble);

            // Without a caption, the standalone time is shown and the caption flexbox is hidden.
            if (!WithDescription)
            {
                TvMessageTime.Visibility = ViewStates.Visible;

                _clFlexBox.Visibility = ViewStates.Gone;

                return;
            }

            TvMessageTime.Visibility = ViewStates.Gone;

            _clFlexBox.Visibility = ViewStates.Visible;

            _tvUserMessage.Text = photoPayload.Description;

            // The caption row carries its own copy of the message time.
            _tvMessageTimeText.Text = message.MessageTime;

            SetFlexDirection();
        }

        /// <summary>
        /// The start padding is fixed at 15dp; the end padding is recomputed on every
        /// SetWithHeadBubble call and also feeds SetFlexDirection's width.
        /// </summary>
        private int _imageLeftPadding = PixelsConverter.DpToPx(15);

        private int _imageRightPadding;

        public override void SetWithHeadBubble(bool withHead)
        {
            base.SetWithHeadBubble(withHead);

            // A coefficient of 1.3 gives 110dp, while 0.7 or null gives 30dp, because the pattern
            // `is > 1` is false for null.
            _imageRightPadding = PixelsConverter.DpToPx(HeightCoefficient is > 1 ? 110 : 30);

            // A head bubble gets 10dp of top spacing instead of 2dp, plus its own reply border
            // drawable.
            if (withHead)
            {
                _messageContainer.SetPaddingRelative(_imageLeftPadding, PixelsConverter.DpToPx(10), _imageRightPadding, 0);

                _replyContainer.SetBackgroundResource(Resource.Drawable.bg_user_message_photo_reply_border);
            }
            else
            {
                _messageContainer.SetPaddingRelative(_imageLeftPadding, PixelsConverter.DpToPx(2), _imageRightPadding, 0);

                _replyContainer.SetBackgroundResource(Resource.Drawable.bg_user_message_photo_reply_other_border);
            }

            _clImageMessagePayload.SetTopLeftCornerRadius(TopLeftCorner);
            _clImageMessagePayload.SetTopRightCornerRadius(TopRightCorner);
            _clImageMessagePayload.SetBottomLeftCornerRadius(BottomLeftCorner);
            _clImageMessagePayload.SetBottomRightCornerRadius(BottomRightCorner);

            // The border drawable takes the same radii, but in the argument order top-left,
            // top-right, bottom-right, bottom-left.
            _clImageMessageBorder.Background = BackgroundHelper.GetMessageImageBackground(TopLeftCorner, TopRightCorner, BottomRightCorner, BottomLeftCorner);
        }

        private void SetFlexDirection()
        {
            // This measures the caption's width; only the caption case calls it, after the text is
            // set.
            int textWidth = _tvUserMessage.GetTextWidth();

            var layoutParams = (FlexboxLayout.LayoutParams)_tvMessageTimeText.LayoutParameters;

            // The available width is the screen width minus both image paddings.
            int width = ScreenWidth - _imageLeftPadding - _imageRightPadding;
            int paddingStart = 10;
            int minMsgTimeWidth = 36;
            int waitingReadStatusWidth = 6;
            int sentReadStatusWidth = 32;
            int receivedReadStatusWidth = 12;
            int readStatusWidth = 12;

            // The constants reserve 10+36+6+32+12+12 = 108dp for the time and status marks, so a
            // caption that has a line break or is wider than the width minus 108dp stacks the time
            // below.
            if (_tvUserMessage.Text.Contains("\n") || textWidth > width - PixelsConverter.DpToPx(paddingStart + minMsgTimeWidth + waitingReadStatusWidth + sentReadStatusWidth + readStatusWidth + receivedReadStatusWidth))
            {
                // In column mode, the time is aligned to the end under the caption and the text
                // gets no end gap.
                layoutParams.AlignSelf = AlignSelf.FlexEnd;

                _clFlexBox.FlexDirection = FlexDirection.Column;

                _tvUserMessage.SetPaddingRelative(0, 0, 0, 0);

                _tvMessageTimeText.LayoutParameters = layoutParams;
            }
            else
            {
                // In row mode, the time is centered beside the caption, with an 8dp gap after the
                // text.
                layoutParams.AlignSelf = AlignSelf.Center;

                _clFlexBox.FlexDirection = FlexDirection.Row;

                _tvUserMessage.SetPaddingRelative(0, 0, PixelsConverter.DpToPx(8), 0);

                _tvMessageTimeText.LayoutParameters = layoutParams;
            }
        }

        public override void ClearImages()
        {
            base.ClearImages();

            // This cancels any pending Glide request for the image view so a recycled row does not
            // receive the previous message's picture.
            Glide.With(ItemView.Context).Clear(_ivUserMessageImage);
        }

        private void BindView()
        {
            var set = this.CreateBindingSet<ImageMessagePersonalOtherViewHolder, MessagePOCO>();

            // The click, the long-click and the payload's ImageLoadedCommand are bound by path on
            // the bound MessagePOCO.
            set.Bind(_ivUserMessageImage).For("Click").To("ShowScreenPhotoCommand");
            set.Bind(_ivUserMessageImage).For(v => v.ImageLoadedCommand).To("Payload.ImageLoadedCommand");
            set.Bind(_ivUserMessageImage).For("LongClick").To("ShowMenuCommand");
            set.Apply();
        }
    }
}
