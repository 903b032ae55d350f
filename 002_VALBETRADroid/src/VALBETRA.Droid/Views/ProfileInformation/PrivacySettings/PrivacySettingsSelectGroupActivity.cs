/*
 * Lets the user pick a group, with search and save actions, for
 * PrivacySettingsSelectGroupViewModel. OnCreateOptionsMenu finds the search item, attaches this
 * activity as the query listener of its SearchView and clears the tint behind the query field.
 * Every text change and every submit is copied into ViewModel.SearchQuery, and the save item runs
 * SaveCommand. The activity uses SingleTask launch mode.
 */
using Android.App;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Views;
using AndroidX.AppCompat.Widget;
using VALBETRA.Core.ViewModels.ProfileInformation.PrivacySettings;
using VALBETRA.Droid.Views.Abstract;
using MvvmCross.Platforms.Android.Presenters.Attributes;

namespace VALBETRA.Droid.Views.ProfileInformation.PrivacySettings
{
    [MvxActivityPresentation]
    [Activity(
        Label = "PrivacySettingsSelectGroupActivity",
        Theme = "@style/Valbetra.MainTheme",
        ScreenOrientation = ScreenOrientation.Portrait, LaunchMode = LaunchMode.SingleTask)]
    public class PrivacySettingsSelectGroupActivity : BaseInnerActivity<PrivacySettingsSelectGroupViewModel>, SearchView.IOnQueryTextListener
    {
        /// <summary>
        /// Set in OnCreateOptionsMenu; holds the search item whose action view is the SearchView.
        /// </summary>
        private IMenuItem _searchIcon;

        protected override int LayoutId => Resource.Layout.privacy_settings_select_group_activity_layout;
        protected override int MenuId => Resource.Menu.search_menu;

        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            base.OnCreateOptionsMenu(menu);
                        
            _searchIcon = menu.FindItem(Resource.Id.search_button);
            
            // The as-cast yields null if the action view is not a SearchView; the listener and
            // tint steps are then skipped through the null-conditionals.
            var searchView = _searchIcon.ActionView as SearchView;
            searchView?.SetOnQueryTextListener(this);
            
            var searchEditText = searchView?.FindViewById(Resource.Id.search_src_text);
            // Multiplying by transparent makes the query field's background drawable invisible.
            searchEditText?.Background?.SetColorFilter(Color.Transparent, PorterDuff.Mode.Multiply);
            
            // Returns true whatever the base call returned, so the menu is always shown.
            return true;
        }
        
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            if (item.ItemId == Resource.Id.save_button)
            {
                ViewModel?.SaveCommand?.Execute(null);
                return true;
            }

            return base.OnOptionsItemSelected(item);
        }

        public bool OnQueryTextChange(string newText)
        {
            // Runs on every keystroke, including clearing the text, so the view model sees each
            // partial query.
            ViewModel.SearchQuery = newText;
            return true;
        }

        public bool OnQueryTextSubmit(string query)
        {
            // Submit stores the query the same way, and returning true marks the submit as
            // handled.
            ViewModel.SearchQuery = query;
            return true;
        }
    }
}
