// Replacement of MvvmCross, written for this project: a list row. Its binding context's
// data context is the row's item; tapping (long-pressing) the row runs its Click (LongClick) command with the
// item, or else the list's ItemClick (ItemLongClick).
using System;
using System.Windows.Input;
using Android.Runtime;
using Android.Views;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.BindingContext;

namespace MvvmCross.DroidX.RecyclerView
{
    public class MvxRecyclerViewHolder : AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder, IMvxBindingContextOwner
    {
        public MvxRecyclerViewHolder(View itemView, IMvxAndroidBindingContext context) : base(itemView)
        {
            BindingContext = context;
            itemView.Click += OnItemViewClick;
            itemView.LongClick += OnItemViewLongClick;
        }

        protected MvxRecyclerViewHolder(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public IMvxBindingContext BindingContext { get; set; }

        public object DataContext
        {
            get => BindingContext.DataContext;
            set => BindingContext.DataContext = value;
        }

        public ICommand Click { get; set; }

        public ICommand LongClick { get; set; }

        /// <summary>The list this row belongs to, whose ItemClick and ItemLongClick apply when the row has none.</summary>
        internal IMvxRecyclerAdapter Adapter { get; set; }

        private void OnItemViewClick(object sender, EventArgs e) => Execute(Click ?? Adapter?.ItemClick);

        private void OnItemViewLongClick(object sender, View.LongClickEventArgs e) => e.Handled = Execute(LongClick ?? Adapter?.ItemLongClick);

        private bool Execute(ICommand command)
        {
            var item = DataContext;
            if (command == null || !command.CanExecute(item)) return false;
            command.Execute(item);
            return true;
        }
    }
}
