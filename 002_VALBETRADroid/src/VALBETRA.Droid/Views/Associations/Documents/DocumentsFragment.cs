/*
 * Shows the documents screen as a fragment. It goes into the nav_home_content_frame container of
 * the activity whose view model is DocumentCategoriesAssociationsViewModel, which is
 * DocumentsCategoriesActivity, and is added to the back stack. OnCreateView inflates through the
 * base class, stretches and styles the root, looks up the custom toolbar title, menu button and
 * icon, then binds the button's clicks to the view model's OpenCloseMenuCommand.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using VALBETRA.Core.ViewModels.Associations.Documents;
using VALBETRA.Droid.CustomControls;
using VALBETRA.Droid.Views.Abstract;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Presenters.Attributes;

namespace VALBETRA.Droid.Views.Associations.Documents
{
    [MvxFragmentPresentation(typeof(DocumentCategoriesAssociationsViewModel),
                             Resource.Id.nav_home_content_frame,
                             true)]
    public class DocumentsFragment : BaseFragment<DocumentsAssociationViewModel>
    {
        #region Fields

        private TextView _tvScreenName;
        private View _customToolbarMenuButton;
        private ImageView _customToolbarMenuIcon;

        #endregion

        #region Properties

        protected override int LayoutId => Resource.Layout.fragment_documents_layout;

        #endregion

        #region Methods

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = base.OnCreateView(inflater, container, savedInstanceState);
            // Both -1 values are MATCH_PARENT, so the root fills its container in width and
            // height.
            view.LayoutParameters = new ViewGroup.LayoutParams(-1, -1);
            view.SetBackgroundResource(Resource.Drawable.screen_background);
            _tvScreenName = view.FindViewById<TextView>(Resource.Id.tvScreenName);
            // The size is in density-independent units, 20 dp, so it scales with screen density.
            _tvScreenName.SetTextSize(ComplexUnitType.Dip, 20);
            _customToolbarMenuButton = view.FindViewById<View>(Resource.Id.buttonMenu);
            _customToolbarMenuIcon = view.FindViewById<ImageView>(Resource.Id.ivIconMenu);
            _customToolbarMenuIcon.Visibility = ViewStates.Visible;
            _customToolbarMenuButton.Visibility = ViewStates.Visible;
            _customToolbarMenuIcon.SetImageResource(Resource.Drawable.title_steroid_logo);
            CreateBindings();
            return view;
        }

        /// <summary>
        /// Virtual so a derived fragment can add bindings. It must run after the lookups in
        /// OnCreateView, since it binds the _customToolbarMenuButton field found there.
        /// </summary>
        protected virtual void CreateBindings()
        {
            var bindings = CreateBindingSet();
            bindings.Bind(_customToolbarMenuButton).For(nameof(_customToolbarMenuButton.Click)).To(vm => vm.OpenCloseMenuCommand);
            bindings.Apply();
        }

        #endregion
    }
}
