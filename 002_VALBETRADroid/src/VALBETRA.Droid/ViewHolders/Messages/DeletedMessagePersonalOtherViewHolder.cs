/*
 * Styles the bubble of a deleted message. Whenever WithHeadBubble changes, it runs the avatar base
 * class's handling and then switches the container's top padding and the bubble's background
 * drawable between the with-head and without-head variants.
 */
using Android.Views;
using Android.Widget;
using AndroidX.ConstraintLayout.Widget;
using VALBETRA.Droid.Helpers;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using static Android.Views.View;

namespace VALBETRA.Droid.ViewHolders.Messages
{
    public class DeletedMessagePersonalOtherViewHolder : BaseAvatarMessageViewHolder
    {
        private readonly ConstraintLayout _messageContainer;
        private readonly ConstraintLayout _clDeletedMessage;

        public DeletedMessagePersonalOtherViewHolder(View itemView, IMvxAndroidBindingContext context): base(itemView, context)
        {
            _messageContainer = itemView.FindViewById<ConstraintLayout>(Resource.Id.cl_message_container);
            _clDeletedMessage = itemView.FindViewById<ConstraintLayout>(Resource.Id.cl_deleted_message);
        }

        public override void SetWithHeadBubble(bool withHead)
        {
            // The base class's handling runs before the padding and background below are set.
            base.SetWithHeadBubble(withHead);

            // A bubble with a head gets 10dp of top padding and the with-head background. A bubble
            // without one gets only 2dp. Start padding (15dp) and end padding (40dp) are the same
            // in both cases.
            if (withHead)
            {
                _messageContainer.SetPaddingRelative(
                    PixelsConverter.DpToPx(15),
                    PixelsConverter.DpToPx(10),
                    PixelsConverter.DpToPx(40),
                    0);
                _clDeletedMessage.SetBackgroundResource(Resource.Drawable.message_with_head_background_other);
            }
            else
            {
                _messageContainer.SetPaddingRelative(
                    PixelsConverter.DpToPx(15),
                    PixelsConverter.DpToPx(2),
                    PixelsConverter.DpToPx(40),
                    0);
                _clDeletedMessage.SetBackgroundResource(Resource.Drawable.message_withot_head_background_other);
            }
        }
    }
}
