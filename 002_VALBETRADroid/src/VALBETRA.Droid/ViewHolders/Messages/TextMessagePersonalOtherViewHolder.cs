/*
 * Shows a text message from another participant as a swipeable row. Bind puts the payload text
 * into the message view and then measures it to decide whether the edited/time block sits beside
 * the text or below it. SetWithHeadBubble switches the top spacing and bubble background depending
 * on whether the row starts a group. A long-click on the text is bound to the message's menu
 * command.
 */
using Android.Flexbox;
using Android.Views;
using Android.Widget;
using AndroidX.ConstraintLayout.Widget;
using AndroidX.RecyclerView.Widget;
using VALBETRA.Core.Units.Messenger.Enums;
using VALBETRA.Core.Units.Messenger.Models.Payloads;
using VALBETRA.Core.Units.Messenger.Models.POCO;
using VALBETRA.Droid.Extensions;
using VALBETRA.Droid.Helpers;
using VALBETRA.Droid.Interfaces;
using MvvmCross.Binding.BindingContext;
using MvvmCross.DroidX.RecyclerView;
using MvvmCross.Platforms.Android.Binding.BindingContext;

namespace VALBETRA.Droid.ViewHolders.Messages
{
    public class TextMessagePersonalOtherViewHolder : BaseAvatarMessageViewHolder, ISwipeableViewHolder
    {
        public View BackgroundView { get; }

        public View ForegroundView { get; }

        private readonly TextView _tvUserMessage;

        private readonly ConstraintLayout _messageContainer;

        private readonly ConstraintLayout _clTextMessagePayload;

        private readonly FlexboxLayout _flexBox;

        private readonly ConstraintLayout _clEditedTime;

        private readonly TextView _tvMessageEdited;

        /// <summary>
        /// Swiping is allowed only when the data context is a MessagePOCO whose actions include
        /// Reply; otherwise it is false.
        /// </summary>
        public bool CanSwipe => (DataContext as MessagePOCO)?.ActionsForComment?.Contains(ActionTypeEnum.Reply) == true;

        public TextMessagePersonalOtherViewHolder(View itemView, IMvxAndroidBindingContext context) : base(itemView, context)
        {
            BackgroundView = itemView.FindViewById<View>(Resource.Id.clMessageBackground);
            _messageContainer = itemView.FindViewById<ConstraintLayout>(Resource.Id.messageContainer);
            ForegroundView = _messageContainer;
            _clTextMessagePayload = itemView.FindViewById<ConstraintLayout>(Resource.Id.clTextMessagePayload);
            _flexBox = itemView.FindViewById<FlexboxLayout>(Resource.Id.flexBox);
            _tvUserMessage = itemView.FindViewById<TextView>(Resource.Id.tvUserMessage);
            _clEditedTime = itemView.FindViewById<ConstraintLayout>(Resource.Id.clEditedTime);
            _tvMessageEdited = itemView.FindViewById<TextView>(Resource.Id.tvMessageEdited);

            context.DelayBind(BindView);
        }

        public override void Bind(MessagePOCO message)
        {
            base.Bind(message);

            // A non-text payload leaves the message view with null text.
            _tvUserMessage.Text = (message.Payload as TextPayload)?.Text;

            // This must run after the text is set because it measures the text's width.
            SetFlexDirection();
        }

        private void SetFlexDirection()
        {
            int textWidth = _tvUserMessage.GetTextWidth();

            // These are the flex parameters of the edited/time block, whose alignment changes per
            // row.
            var layoutParams = (FlexboxLayout.LayoutParams)_clEditedTime.LayoutParameters;

            // The row reserves 215dp plus the width of the edited label; a line break or wider
            // text switches to column mode.
            if (_tvUserMessage.Text.Contains("\n") || textWidth > ScreenWidth - PixelsConverter.DpToPx(215) - _tvMessageEdited.GetTextWidth())
            {
                // In column mode, the edited/time block sits at the end under the text and the
                // text gets no end padding.
                layoutParams.AlignSelf = AlignSelf.FlexEnd;

                _flexBox.FlexDirection = FlexDirection.Column;

                _tvUserMessage.SetPaddingRelative(0, 0, 0, 0);

                _clEditedTime.LayoutParameters = layoutParams;
            }
            else
            {
                // In row mode, the block is centered beside the text, with an 8dp gap after it.
                layoutParams.AlignSelf = AlignSelf.Center;

                _flexBox.FlexDirection = FlexDirection.Row;

                _tvUserMessage.SetPaddingRelative(0, 0, PixelsConverter.DpToPx(8), 0);

                _clEditedTime.LayoutParameters = layoutParams;
            }
        }

        public override void SetWithHeadBubble(bool withHead)
        {
            base.SetWithHeadBubble(withHead);

            // Start and end paddings stay at 15dp and 80dp; only the top spacing and the
            // background change with the head flag.
            if (withHead)
            {
                // The first bubble of a group gets 10dp of top spacing and a half-rounded
                // background.
                _messageContainer.SetPaddingRelative(PixelsConverter.DpToPx(15), PixelsConverter.DpToPx(10), PixelsConverter.DpToPx(80), 0);

                _clTextMessagePayload.SetBackgroundResource(Resource.Drawable.bg_user_message_half_rounded_start);
            }
            else
            {
                // A follow-on bubble sits 2dp below the previous one, with a fully rounded
                // background.
                _messageContainer.SetPaddingRelative(PixelsConverter.DpToPx(15), PixelsConverter.DpToPx(2), PixelsConverter.DpToPx(80), 0);

                _clTextMessagePayload.SetBackgroundResource(Resource.Drawable.bg_user_message_rounded);
            }
        }

        private void BindView()
        {
            // The binding set is typed on BaseMessageViewHolder and wires only the text view's
            // long-click to ShowMenuCommand.
            var set = this.CreateBindingSet<BaseMessageViewHolder, MessagePOCO>();

            set.Bind(_tvUserMessage).For("LongClick").To("ShowMenuCommand");

            set.Apply();
        }
    }
}
