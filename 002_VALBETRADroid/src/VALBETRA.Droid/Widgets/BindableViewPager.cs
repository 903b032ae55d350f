/*
 * Makes a ViewPager bindable through an MvxBindablePagerAdapter. ItemsSource, ItemTemplateId and
 * ItemClick are forwarded to the adapter, and two commands hang off the pager's PageSelected
 * event: one receives the raw item at the new position, the other the page index. Touch handling
 * is changed for multi-pointer gestures. The pager never intercepts them and briefly clears a
 * child's disallow-intercept request while dispatching them. An IllegalArgumentException from the
 * base touch code is reported as "not handled".
 */
using System;
using System.Collections;
using System.Windows.Input;
using Android.Content;
using Android.Runtime;
using Android.Util;
using AndroidX.ViewPager.Widget;
using VALBETRA.Droid.Adapters;
using Java.Lang;
using MvvmCross.Platforms.Android.Binding.Views;

namespace VALBETRA.Droid.Widgets
{
#pragma warning disable CA1010 // Collections should implement generic interface
	[Android.Runtime.Register("valbetra.droid.widgets.BindableViewPager")]
	public class BindableViewPager : ViewPager
#pragma warning restore CA1010 // Collections should implement generic interface
	{
		private ICommand _itemClick;
		private ICommand _itemPageSelected;
		private bool _itemPageSelectedOverloaded;
		private ICommand _pageSelected;
		private bool _pageSelectedOverloaded;
		/// <summary>
		/// Mirrors the last value passed to RequestDisallowInterceptTouchEvent. It starts true, so
		/// a multi-touch event that arrives before any request still takes the toggling path in
		/// DispatchTouchEvent.
		/// </summary>
		private bool isDisallowIntercept = true;

        public BindableViewPager(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

		public BindableViewPager(Context context):base(context)
        {
        }

		/// <summary>
		/// Inflation constructor that builds a fresh MvxBindablePagerAdapter for the three-argument
		/// constructor.
		/// </summary>
		public BindableViewPager(Context context, IAttributeSet attrs)
            : this(context, attrs, new MvxBindablePagerAdapter(context))
        {
        }

		public BindableViewPager(Context context, IAttributeSet attrs, MvxBindablePagerAdapter adapter)
			: base(context, attrs)
		{
			var itemTemplateId = MvxAttributeHelpers.ReadListItemTemplateId(context, attrs);

			// _itemClick is still null here, so this copies null; a later ItemClick binding
			// reaches the adapter through the ItemClick setter.
			adapter.ItemClick = ItemClick;
			adapter.ItemTemplateId = itemTemplateId;

			Adapter = adapter;
        }

		public ICommand ItemClick
        {
			get => _itemClick;
            set
            {
				_itemClick = value;
				// The JNI and Context-only constructors install no adapter, hence the null check.
				if (Adapter is not null)
				{
					Adapter.ItemClick = value;
				}
			}
        }

		/// <summary>
		/// Jumps to the page without animation; CurrentPage below does the same with smooth
		/// scrolling.
		/// </summary>
		public int FirstPage
		{
			set => SetCurrentItem(value, false);
		}

		public int CurrentPage
		{
			set => SetCurrentItem(value, true);
		}

        public MvxBindablePagerAdapter Adapter
        {
			// Returns null when no adapter is set or it is another PagerAdapter type. ItemsSource
			// and ItemTemplateId dereference it unchecked, so they need an MvxBindablePagerAdapter
			// in place.
			get => base.Adapter as MvxBindablePagerAdapter;
            set
            {
				var existingAdapter = Adapter;

                if (existingAdapter == value)
                {
					return;
                }

                // Copies the bound items and template so swapping adapters keeps the pages;
                // ItemClick is not copied.
                if (existingAdapter != null && value != null)
                {
					value.ItemsSource = existingAdapter.ItemsSource;
					value.ItemTemplateId = existingAdapter.ItemTemplateId;
                }

				base.Adapter = value;
            }
        }

		/// <summary>
		/// MvvmCross sets this to null after binding, which passes null through to the adapter.
		/// </summary>
		[MvvmCross.Binding.Attributes.MvxSetToNullAfterBinding]
		public IEnumerable ItemsSource
		{
            get => Adapter.ItemsSource;
			set
            {
				Adapter.ItemsSource = value;
                // Makes the ViewPager re-query the page count and pages for the new source.
                Adapter.NotifyDataSetChanged();
            }
		}

        public int ItemTemplateId
        {
			get => Adapter.ItemTemplateId;
			set => Adapter.ItemTemplateId = value;
        }

        public ICommand ItemPageSelected
        {
            get => _itemPageSelected;
            set
            {
                _itemPageSelected = value;
                if (_itemPageSelected != null)
                {
                    EnsureItemPageSelectedOverloaded();
                }
            }
        }

        /// <summary>
        /// The flag limits the PageSelected subscription to one, however often the command is
        /// rebound. The lambda reads the property when the event fires, so a new command takes
        /// effect without resubscribing, and null simply returns early.
        /// </summary>
        private void EnsureItemPageSelectedOverloaded()
        {
            if (_itemPageSelectedOverloaded)
            {
                return;
            }

            _itemPageSelectedOverloaded = true;
            base.PageSelected += (sender, args) => ExecuteCommandOnItem(ItemPageSelected, args.Position);
        }

        /// <summary>
        /// Returns silently when there is no command, the raw item at the position is null, or
        /// CanExecute refuses the item.
        /// </summary>
        protected virtual void ExecuteCommandOnItem(ICommand command, int position)
        {
            if (command == null)
            {
                return;
            }

            var item = Adapter.GetRawItem(position);
            if (item == null)
            {
                return;
            }

            if (!command.CanExecute(item))
            {
                return;
            }

            command.Execute(item);
        }

        /// <summary>
        /// This property hides the base PageSelected event, which is why the subscriptions go
        /// through base.PageSelected. The command receives the page index as an int.
        /// </summary>
        public ICommand PageSelected
        {
            get => _pageSelected;
            set
            {
                _pageSelected = value;
                if (_pageSelected != null)
                {
                    EnsurePageSelectedOverloaded();
                }
            }
        }

        private void EnsurePageSelectedOverloaded()
        {
            if (_pageSelectedOverloaded)
            {
                return;
            }

            _pageSelectedOverloaded = true;
            base.PageSelected += (sender, args) => ExecuteCommand(PageSelected, args.Position);
        }

        protected virtual void ExecuteCommand(ICommand command, int toPage)
        {
            if (command == null)
            {
                return;
            }

            if (!command.CanExecute(toPage))
            {
                return;
            }

            command.Execute(toPage);
        }

        /// <summary>
        /// Recorded so DispatchTouchEvent can restore the flag after toggling it.
        /// </summary>
        public override void RequestDisallowInterceptTouchEvent(bool disallowIntercept)
        {
            isDisallowIntercept = disallowIntercept;
            base.RequestDisallowInterceptTouchEvent(disallowIntercept);
        }

        public override bool DispatchTouchEvent(Android.Views.MotionEvent ev)
        {
            // With two or more pointers while the flag is set, the flag is cleared only for this
            // dispatch and set again afterwards. The base calls pass both changes on to ancestors.
            if (ev.PointerCount > 1 && isDisallowIntercept)
            {
                RequestDisallowInterceptTouchEvent(false);
                var handled = base.DispatchTouchEvent(ev);
                RequestDisallowInterceptTouchEvent(true);
                return handled;
            }
            else
            {
                return base.DispatchTouchEvent(ev);
            }
        }

        public override bool OnInterceptTouchEvent(Android.Views.MotionEvent ev)
        {
            // Multi-pointer gestures, such as a two-finger pinch on a page, are always left to the
            // children.
            if (ev.PointerCount > 1)
                return false;
            try
            {
                // An IllegalArgumentException raised by the base pager becomes "not intercepted"
                // instead of propagating.
                return base.OnInterceptTouchEvent(ev);
            }
            catch (IllegalArgumentException)
            {

                return false;
            }

        }

        public override bool OnTouchEvent(Android.Views.MotionEvent ev)
        {
            try
            {
                // The same exception becomes "not consumed" here.
                return base.OnTouchEvent(ev);
            }
            catch (IllegalArgumentException)
            {
                return false;
            }
        }
    }
}
