/*
 * Shows a searchable list of a group conversation's members and shows the add-member menu item
 * only for CUSTOM conversations. OnCreateOptionsMenu connects the search box to SearchQuery, as on
 * the add-members screen. OnPrepareOptionsMenu must first capture the action_add item and only
 * then bind the Type property to the view model's ConversationType, because Type's setter toggles
 * that item's visibility. Tapping the item runs AddMembersCommand.
 */
using System;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Resources;
using VALBETRA.Core.Units.Messenger;
using VALBETRA.Core.ViewModels.Messenger;
using VALBETRA.Droid.Views.Abstract;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Navigation;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using MvvmCross.Views;
using RelativeLayout = Android.Widget.RelativeLayout;
using Toolbar = AndroidX.AppCompat.Widget.Toolbar;
using SearchView = AndroidX.AppCompat.Widget.SearchView;
using AndroidX.AppCompat.Widget;
using Android.Graphics;
using VALBETRA.Core.Units.Messenger.Enums;

namespace VALBETRA.Droid.Views.Messenger
{
    [MvxActivityPresentationAttribute]
    [Android.App.ActivityAttribute(Theme = "@style/Valbetra.MainTheme", 
        Label = "GroupMembersActivity",
        ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class GroupMembersActivity
        : BaseInnerActivity<GroupMembersViewModel>, SearchView.IOnQueryTextListener
    {
        private IMenuItem _searchIcon;
        private IMenuItem _addMemberMenuItem;
        /// <summary>
        /// Holds the last ConversationType pushed through the binding; null until the binding
        /// delivers a value.
        /// </summary>
        private ConversationType? _type;
        protected override int LayoutId => Resource.Layout.activity_group_members_choose;
        /// <summary>
        /// menu_search is shared with ShareMessageActivity, which hides its action_add item.
        /// </summary>
        protected override int MenuId => Resource.Menu.menu_search;

        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            base.OnCreateOptionsMenu(menu);
            
            _searchIcon = menu.FindItem(Resource.Id.app_bar_search);
            var searchView = _searchIcon.ActionView as SearchView;
            searchView?.SetOnQueryTextListener(this);

            var plateId = searchView?.FindViewById(Resource.Id.search_plate);

            plateId?.Background?.SetColorFilter(Color.Transparent, PorterDuff.Mode.Multiply);

            return true;
        }

        /// <summary>
        /// Binds this activity's Type property, not a widget, to the view model's ConversationType,
        /// so value changes reach the setter below.
        /// </summary>
        private void CreateBindings()
        {
            var set = this.CreateBindingSet<GroupMembersActivity, GroupMembersViewModel>();

            set.Bind(this)
                .For(v => v.Type)
                .To(vm => vm.ConversationType);

            set.Apply();
        }

        public override bool OnPrepareOptionsMenu(IMenu menu)
        {
            var result = base.OnPrepareOptionsMenu(menu);
            // The item has to be stored before CreateBindings runs, because a value the binding
            // delivers calls the Type setter, which uses _addMemberMenuItem without a null check.
            _addMemberMenuItem = menu.FindItem(Resource.Id.action_add);
            // This runs on every OnPrepareOptionsMenu call, so each menu preparation builds and
            // applies a new binding set.
            CreateBindings();

            return result;
        }

        public ConversationType? Type
        {
            get => _type;
            set
            {
                _type = value;
                // Lifted comparison: a null type or any value other than CUSTOM makes this false
                // and hides the item. For example, null gives false, so the item is hidden.
                if (value == ConversationType.CUSTOM)
                {
                    _addMemberMenuItem.SetVisible(true);
                }
                else
                {
                    _addMemberMenuItem.SetVisible(false);
                }
            }
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            if (item.ItemId == Resource.Id.action_add)
            {
                // Returning true consumes the tap even when the view model or command is null.
                ViewModel?.AddMembersCommand?.Execute();

                return true;
            }
            return base.OnOptionsItemSelected(item);
        }

        public bool OnQueryTextChange(string newText)
        {
            // The raw text is passed through unchanged; an empty string is passed on when the
            // field is cleared.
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
