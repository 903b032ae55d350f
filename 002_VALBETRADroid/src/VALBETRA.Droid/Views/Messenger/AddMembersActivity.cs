/*
 * Backs the screen for choosing people to add to a new group chat. Creating the options menu hooks
 * the search box to this activity, so each edit or submit writes the text into the view model's
 * SearchQuery. The create_chat menu item runs the view model's CreateGroupCommand.
 */
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Text;
using Android.Views;
using Android.Views.InputMethods;
using AndroidX.AppCompat.Widget;
using VALBETRA.Core.ViewModels.Messenger;
using VALBETRA.Droid.Views.Abstract;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using SearchView = AndroidX.AppCompat.Widget.SearchView;

namespace VALBETRA.Droid.Views.Messenger
{
	[MvxActivityPresentation]
    [Android.App.ActivityAttribute(Theme = "@style/Valbetra.MainTheme",
        Label = "AddMembersActivity",
        ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class AddMembersActivity
        : BaseInnerActivity<AddMembersViewModel>, SearchView.IOnQueryTextListener
	{
        private IMenuItem _searchIcon;

        protected override int LayoutId => Resource.Layout.activity_add_members_choose;

        protected override int MenuId => Resource.Menu.menu_add_participant;

        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            base.OnCreateOptionsMenu(menu);

            // FindItem's result is used without a null check, so the menu resource must contain
            // app_bar_search.
            _searchIcon = menu.FindItem(Resource.Id.app_bar_search);
            var searchView = _searchIcon.ActionView as SearchView;
            searchView?.SetOnQueryTextListener(this);

            var plateId = searchView?.FindViewById(Resource.Id.search_plate);

            // Multiply with a fully transparent colour zeroes every pixel of the plate background,
            // so the search field draws without its default plate.
            plateId?.Background?.SetColorFilter(Color.Transparent, PorterDuff.Mode.Multiply);

            return true;
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            // Only create_chat is handled here; every other item, including the toolbar's home
            // button, goes to the base class.
            if (item.ItemId == Resource.Id.create_chat)
            {
                // If the view model or command is not set yet, the tap is still reported as
                // handled but does nothing.
                ViewModel?.CreateGroupCommand?.Execute(null);
                return true;
            }

            return base.OnOptionsItemSelected(item);
        }

        /// <summary>
        /// Both listener methods return true, so the SearchView treats the text as handled and runs
        /// no default search action.
        /// </summary>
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
