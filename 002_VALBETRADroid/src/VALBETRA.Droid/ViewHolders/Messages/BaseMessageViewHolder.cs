/*
 * Shared base for chat message rows. It finds the time label and binds the view model's
 * WithHeadBubble flag to a property whose setter passes the value on to the subclass's
 * SetWithHeadBubble. Its Bind method writes the message time and the reply flag. Subclasses must
 * supply the head-bubble styling and may override Bind and ClearImages.
 */
using System;
using System.Linq.Expressions;
using Android.Util;
using Android.Views;
using Android.Widget;
using VALBETRA.Core.Units.Messenger.Models.POCO;
using MvvmCross.Binding.BindingContext;
using MvvmCross.DroidX.RecyclerView;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using Plugin.CurrentActivity;
using Object = Java.Lang.Object;

namespace VALBETRA.Droid.ViewHolders.Messages
{
    public abstract class BaseMessageViewHolder : MvxRecyclerViewHolder, IMessageViewHolder
    {
        public readonly TextView TvMessageTime;
        private static int? _screenWidth;
        private bool _withHeadBubble;

        public abstract void SetWithHeadBubble(bool withHead);

        /// <summary>
        /// The width is read once from the current activity's default display and kept in a static
        /// field shared by all message holders. If the window manager is null, whatever width the
        /// unfilled metrics hold is returned and cached as well.
        /// </summary>
        protected static int ScreenWidth => _screenWidth ??= GetDisplayWidth();

        private static int GetDisplayWidth()
        {
            var display = CrossCurrentActivity.Current.Activity.WindowManager?.DefaultDisplay;
            var outMetrics = new DisplayMetrics();
            display?.GetMetrics(outMetrics);

            return outMetrics.WidthPixels;
        }

        public BaseMessageViewHolder(View itemView, IMvxAndroidBindingContext context) : base(
            itemView,
            context)
        {
            TvMessageTime = itemView.FindViewById<TextView>(Resource.Id.tv_message_time);
            
            context.DelayBind(() =>
            {
                var set = this.CreateBindingSet<BaseMessageViewHolder, MessagePOCO>();
                set.Bind(this).For(v => v.WithHeadBubble).To(vm => vm.WithHeadBubble);
                set.Apply();
            });
        }

        public bool WithHeadBubble
        {
            get => _withHeadBubble;
            // Setting the flag, whether through the binding or from code, restyles the bubble at
            // once through the subclass.
            set
            {
                _withHeadBubble = value;
                SetWithHeadBubble(value);
            }
        }

        public bool IsReply { get; set; }

        public virtual void Bind(MessagePOCO message)
        {
            TvMessageTime.Text = message.MessageTime;
            IsReply = message.IsReply;
        }

        public virtual void ClearImages() { }
    }
}
