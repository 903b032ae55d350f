/*
 * Holds a chat row for the user's own message and turns the message's delivery status into the
 * row's look. Once the binding context is set, the message's Status is bound to MessageStatus. Its
 * setter stores the value, sets the status icon, and then calls exactly one of three abstract
 * hooks that subclasses implement. FAILED and FORMED each have their own hook, and every other
 * status goes to the third.
 */
using Android.Views;
using AndroidX.ConstraintLayout.Widget;
using VALBETRA.Core.Units.Messenger.Enums;
using VALBETRA.Core.Units.Messenger.Models.POCO;
using VALBETRA.Droid.Widgets;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.BindingContext;

namespace VALBETRA.Droid.ViewHolders.Messages
{
    /// <summary>
    /// A message of the user's own: its delivery status (being sent, failed, sent, delivered, viewed) shows beside its time.
    /// </summary>
    public abstract class BaseStatusMessageViewHolder : BaseMessageViewHolder
    {
        protected readonly ConstraintLayout ClStatusTime;
        protected readonly CustomImageView IvMessageStatus;

        private MessageStatus _messageStatus;

        protected BaseStatusMessageViewHolder(View itemView, IMvxAndroidBindingContext context) : base(itemView, context)
        {
            ClStatusTime = itemView.FindViewById<ConstraintLayout>(Resource.Id.clStatusTime);
            IvMessageStatus = itemView.FindViewById<CustomImageView>(Resource.Id.ivMessageStatus);

            context.DelayBind(() =>
            {
                var set = this.CreateBindingSet<BaseStatusMessageViewHolder, MessagePOCO>();
                // Binding to this holder's own property makes every change of the message's Status
                // run the setter below again.
                set.Bind(this).For(v => v.MessageStatus).To(vm => vm.Status);
                set.Apply();
            });
        }

        public MessageStatus MessageStatus
        {
            get => _messageStatus;
            set
            {
                _messageStatus = value;
                SetStatusIndicator(value);

                // Only FAILED and FORMED get their own hook; SENT, DELIVERED, VIEWED and any other
                // value fall to SetNormalStatus.
                switch (value)
                {
                    case MessageStatus.FAILED:
                        SetFailedStatus();
                        break;
                    case MessageStatus.FORMED:
                        SetFormedStatus();
                        break;
                    default:
                        SetNormalStatus();
                        break;
                }
            }
        }

        protected abstract void SetFailedStatus();

        protected abstract void SetFormedStatus();

        protected abstract void SetNormalStatus();

        /// <summary>
        /// Subclasses may override this. Here only SENT, DELIVERED and VIEWED map to an icon
        /// resource, and every other status is given an empty string.
        /// </summary>
        protected virtual void SetStatusIndicator(MessageStatus status)
        {
            IvMessageStatus.ImageUrl = status switch
            {
                MessageStatus.SENT => "res:messenger_status_sent_icon",
                MessageStatus.DELIVERED => "res:messenger_status_delivered_icon",
                MessageStatus.VIEWED => "res:messenger_status_viewed_icon",
                _ => string.Empty
            };
        }
    }
}
