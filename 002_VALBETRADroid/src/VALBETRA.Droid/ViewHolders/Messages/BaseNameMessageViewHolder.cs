using Android.Views;
using Android.Widget;
using MvvmCross.Platforms.Android.Binding.BindingContext;

namespace VALBETRA.Droid.ViewHolders.Messages
{
    /// <summary>
    /// A message of someone else in a group: the sender's name and photo stand over the first message of a run.
    /// </summary>
    public abstract class BaseNameMessageViewHolder : BaseAvatarMessageViewHolder
    {
        protected readonly TextView TvSenderName;

        protected BaseNameMessageViewHolder(View itemView, IMvxAndroidBindingContext context) : base(itemView, context)
        {
            // Null in layouts without tv_sender_name; SetWithHeadBubble allows for that.
            TvSenderName = itemView.FindViewById<TextView>(Resource.Id.tv_sender_name);
        }

        public override void SetWithHeadBubble(bool withHead)
        {
            base.SetWithHeadBubble(withHead);

            // Gone rather than Invisible, so bubbles after the first in a run take no space for
            // the name.
            if (TvSenderName != null)
                TvSenderName.Visibility = withHead ? ViewStates.Visible : ViewStates.Gone;
        }
    }
}
