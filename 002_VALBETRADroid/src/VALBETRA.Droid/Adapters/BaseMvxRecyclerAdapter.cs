using System;
using System.Collections.Specialized;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using VALBETRA.Core.Units.Messenger.Models.POCO;
using VALBETRA.Droid.ViewHolders.Messages;
using MvvmCross.DroidX.RecyclerView;
using MvvmCross.Platforms.Android.Binding.BindingContext;

namespace VALBETRA.Droid.Adapters
{
    /// <summary>
    /// The project's bindable list adapter: it creates each row's view holder for the row's layout (the chat's messages
    /// get theirs from the layouts of the chat's template selector), fills the message rows, and tells its list
    /// when items arrive at the top.
    /// </summary>
    public class BaseMvxRecyclerAdapter : MvxRecyclerAdapter
    {
        private string _queryText;

        /// <summary>
        /// Raised when items are inserted at the top of the list, or a new search changes it.
        /// </summary>
        public event EventHandler ScrollToTop;

        /// <summary>
        /// The text the list is searched for.
        /// </summary>
        public string QueryText
        {
            get => _queryText;
            set
            {
                if (_queryText == value)
                    return;

                _queryText = value;
                ScrollToTop?.Invoke(this, EventArgs.Empty);
            }
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            var itemBindingContext = new MvxAndroidBindingContext(parent.Context, BindingContext?.LayoutInflaterHolder);
            var itemView = itemBindingContext.BindingInflate(viewType, parent, false);

            return CreateViewHolder(itemView, viewType, itemBindingContext);
        }

        /// <summary>
        /// The view holder of a row inflated from the layout.
        /// </summary>
        protected virtual MvxRecyclerViewHolder CreateViewHolder(View itemView, int layoutId, IMvxAndroidBindingContext context)
        {
            if (layoutId == Resource.Layout.viewholder_text_personal_message)
                return new TextMessagePersonalOtherViewHolder(itemView, context);
            if (layoutId == Resource.Layout.viewholder_image_personal_message)
                return new ImageMessagePersonalOtherViewHolder(itemView, context);
            if (layoutId == Resource.Layout.viewholder_file_personal_message)
                return new FileMessagePersonalOtherViewHolder(itemView, context);
            if (layoutId == Resource.Layout.viewholder_deleted_pesonal_message)
                return new DeletedMessagePersonalOtherViewHolder(itemView, context);
            if (layoutId == Resource.Layout.viewholder_file_group_message)
                return new FileMessageGroupOtherViewHolder(itemView, context);
            if (layoutId == Resource.Layout.viewholder_file_message)
                return new FileMessageMineViewHolder(itemView, context);

            return new MvxRecyclerViewHolder(itemView, context);
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            base.OnBindViewHolder(holder, position);

            if (holder is IMessageViewHolder messageViewHolder && GetItem(position) is MessagePOCO message)
                messageViewHolder.Bind(message);
        }

        public override void OnViewRecycled(Java.Lang.Object holder)
        {
            base.OnViewRecycled(holder);

            (holder as IMessageViewHolder)?.ClearImages();
        }

        public override void NotifyDataSetChanged(NotifyCollectionChangedEventArgs e)
        {
            base.NotifyDataSetChanged(e);

            if (e.Action == NotifyCollectionChangedAction.Add && e.NewStartingIndex == 0)
                ScrollToTop?.Invoke(this, EventArgs.Empty);
        }
    }
}
