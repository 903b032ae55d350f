using Android.OS;
using System.Collections.Generic;
using VALBETRA.Droid.Helpers;
using Android.Views;
using AndroidX.AppCompat.Widget;
using VALBETRA.Core.ViewModels.Abstract;
using VALBETRA.Droid.Extensions;
using AndroidX.ConstraintLayout.Widget;
using AndroidX.AppCompat.App;

namespace VALBETRA.Droid.Views.Abstract
{
    /// <summary>
    /// Adds an AppCompat toolbar as the support action bar to BaseActivity's layout. BaseActivity
    /// calls AddAdditionalViewsToLayout during OnCreate, before the overlay and content view are
    /// added. The toolbar is pinned to the top and every child anchored to the parent's top is
    /// moved below it, so the layout root must be a ConstraintLayout. MenuId chooses an options
    /// menu, and the Home (up) item finishes the activity.
    /// </summary>
    public abstract class BaseToolbarActivity<TViewModel> : BaseActivity<TViewModel>
        where TViewModel : BaseViewModel
    {
        protected AndroidX.AppCompat.Widget.Toolbar Toolbar;

        /// <summary>
        /// -1 means no menu; subclasses return a menu resource id to have OnCreateOptionsMenu
        /// inflate it.
        /// </summary>
        protected virtual int MenuId => -1;
        protected bool HasOptionMenu => MenuId != -1;
        protected virtual Android.Graphics.Color ToolbarBackgroundColor => Android.Graphics.Color.ParseColor(Resources.GetString(Resource.Color.toolbar_background));
        protected virtual Android.Graphics.Color ToolbarTitleTextColor => Android.Graphics.Color.ParseColor(Resources.GetString(Resource.Color.primary));

        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            if (HasOptionMenu)
            {
                MenuInflater.Inflate(MenuId, menu);
            }

            return base.OnCreateOptionsMenu(menu);
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            // The up arrow enabled in CreateToolbar closes the activity instead of navigating
            // through a parent.
            if (item.ItemId == Android.Resource.Id.Home)
            {
                Finish();
                return true;
            }

            return base.OnOptionsItemSelected(item);
        }

        protected void SetToolbarTitle(string title)
        {
            Toolbar.Title = title;
        }

        protected override void AddAdditionalViewsToLayout()
        {
            CreateToolbar();
            ConstraintToolbar();
            ConstraintFirstItemView();
        }

        private void CreateToolbar()
        {
            Toolbar = new AndroidX.AppCompat.Widget.Toolbar(this)
            {
                Id = Resource.Id.toolbar,
                LayoutParameters = new ConstraintLayout.LayoutParams(-1, -2),
                TextAlignment = TextAlignment.Center
            };
            Toolbar.SetTitleTextColor(ToolbarTitleTextColor);
            Toolbar.SetBackgroundColor(ToolbarBackgroundColor);
            Toolbar.SetSubtitleTextAppearance(this, Resource.Style.ToolbarSubtitleStyle);
            SetSupportActionBar(Toolbar);
            SupportActionBar.SetDisplayShowHomeEnabled(true);
            SupportActionBar.SetDisplayHomeAsUpEnabled(true);
            // The title comes from the view model, which exists because BaseActivity calls
            // base.OnCreate first.
            SupportActionBar.Title = ViewModel.Title;
            ViewLayout.AddView(Toolbar);
        }

        private void ConstraintToolbar()
        {
            var set = new ConstraintSet();
            // The constraints are cloned from the current layout so that applying the set keeps
            // the other views' existing constraints.
            set.Clone(ViewLayout as ConstraintLayout);
            set.Connect(Toolbar.Id, (int)ConstraintSet.Top, ViewLayout.Id, (int)ConstraintSet.Top);
            set.ApplyTo(ViewLayout as ConstraintLayout);
        }

        /// <summary>
        /// Virtual so screens with a different top arrangement can replace it.
        /// </summary>
        protected virtual void ConstraintFirstItemView()
        {
            if (ViewLayout.ChildCount == 0) return;

            var views = new List<View>();
            for (var i = 0; i < ViewLayout.ChildCount; i++)
            {
                var child = ViewLayout.GetChildAt(i);
                // Only children whose top is tied to the parent (TopToTop == 0, the parent id) are
                // collected; views with other parameters or other anchors are left as they are.
                if (!(child.LayoutParameters is ConstraintLayout.LayoutParams layoutParams) || layoutParams.TopToTop != 0)
                    continue;

                views.Add(child);
            }

            if (views.Count == 0) return;
            var set = new ConstraintSet();
            set.Clone(ViewLayout as ConstraintLayout);
            foreach (var view in views)
            {
                // Each collected view is re-anchored from the parent's top to the toolbar's
                // bottom, so content starts under the toolbar.
                set.Connect(view.Id, (int)ConstraintSet.Top, Toolbar.Id, (int)ConstraintSet.Bottom);
            }
            set.ApplyTo(ViewLayout as ConstraintLayout);
        }
    }
}
