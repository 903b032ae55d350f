/*
 * Shows a search screen whose query box sits in the options menu: each typed or submitted query is
 * copied into the view model's SearchQuery, and the back button is handed to the view model's
 * close command.
 */
using Android.App;
using Android.Content.PM;
using AndroidX.AppCompat.Widget;
using VALBETRA.Core.ViewModels.Abstract;
using VALBETRA.Core.ViewModels;
using MvvmCross;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using VALBETRA.Droid.Views.Abstract;
using Android.Views;
using Application = Android.App.Application;
using Android.Graphics;
using Android.Runtime;

namespace VALBETRA.Droid.Views
{
    [MvxActivityPresentation]
    [Activity(
        Label = "AutocompleteActivity",
        Theme = "@style/Valbetra.MainTheme",
        ScreenOrientation = ScreenOrientation.Portrait)]
    public class AutocompleteActivity : BaseInnerActivity<AutocompleteViewModel>, SearchView.IOnQueryTextListener
    {
        protected override int LayoutId => Resource.Layout.autocomplete_activity;
        protected override int MenuId => Resource.Menu.searchview_menu;

        private IMenuItem _searchIcon;

        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            base.OnCreateOptionsMenu(menu);

            // The search item's action view is expected to be a SearchView; if it is not, the
            // casts give null and no listener or tint is set.
            _searchIcon = menu.FindItem(Resource.Id.action_search);
            (_searchIcon.ActionView as SearchView)?.SetOnQueryTextListener(this);

            (_searchIcon.ActionView as SearchView)
                ?.FindViewById(Resource.Id.search_close_btn)
                ?.Background
                ?.SetColorFilter(Color.Transparent, PorterDuff.Mode.Multiply);

            return true;
        }

        /// <summary>
        /// The base is not called, so default back navigation never runs, and with a null command
        /// back does nothing.
        /// </summary>
        public override void OnBackPressed()
        {
            ViewModel.CloseCommand?.Execute();
        }

        public bool OnQueryTextChange(string newText)
        {
            ViewModel.SearchQuery = newText;
            return true;
        }

        public bool OnQueryTextSubmit(string query)
        {
            ViewModel.SearchQuery = query;
            return true;
        }
    }
}
