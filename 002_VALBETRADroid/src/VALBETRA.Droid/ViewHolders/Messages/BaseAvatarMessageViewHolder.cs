/*
 * Holds a chat row for a message from someone else. The constructor finds the avatar view and,
 * through DelayBind, binds a tap on it to the message's OpenProfile once the binding context has
 * its data. Bind fills the avatar from the contact's small photo, and SetWithHeadBubble shows the
 * avatar only beside the head bubble. Layouts without an ivAvatar view still work, because both
 * methods skip the avatar when it is null.
 */
using Android.Views;
using VALBETRA.Core.Common.Enums;
using VALBETRA.Core.Common.Extensions;
using VALBETRA.Core.Units.Messenger.Models.POCO;
using VALBETRA.Droid.Widgets;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.BindingContext;

namespace VALBETRA.Droid.ViewHolders.Messages
{
    /// <summary>
    /// A message of someone else: the sender's photo stands beside the first message of a run (the head bubble),
    /// and a tap on it opens the sender's profile.
    /// </summary>
    public abstract class BaseAvatarMessageViewHolder : BaseMessageViewHolder
    {
        protected readonly RoundedCustomImageView IvAvatar;

        protected BaseAvatarMessageViewHolder(View itemView, IMvxAndroidBindingContext context) : base(itemView, context)
        {
            IvAvatar = itemView.FindViewById<RoundedCustomImageView>(Resource.Id.ivAvatar);

            context.DelayBind(() =>
            {
                var set = this.CreateBindingSet<BaseAvatarMessageViewHolder, MessagePOCO>();
                set.Bind(IvAvatar).For("Click").To(vm => vm.OpenProfile);
                set.Apply();
            });
        }

        public override void Bind(MessagePOCO message)
        {
            base.Bind(message);

            if (IvAvatar == null)
                return;

            IvAvatar.Placeholder = "res:placeholder_user_avatar";
            // A message with a null Contact makes the whole chain null, so ImageUrl is set to null
            // instead of throwing.
            IvAvatar.ImageUrl = message.Contact?.AvatarLink.GetImagesUri(PhotoSize.Small);
        }

        public override void SetWithHeadBubble(bool withHead)
        {
            // Invisible, not Gone, keeps the avatar's space, so the messages after the head stay
            // indented like the head one.
            if (IvAvatar != null)
                IvAvatar.Visibility = withHead ? ViewStates.Visible : ViewStates.Invisible;
        }
    }
}
