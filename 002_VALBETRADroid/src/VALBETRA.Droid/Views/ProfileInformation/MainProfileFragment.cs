using Android.OS;
using Android.Views;
using AndroidX.Core.View;
using VALBETRA.Core.Units.ProfileInformation.Enums;
using VALBETRA.Core.ViewModels.ProfileInformation;
using VALBETRA.Droid.Extensions;
using VALBETRA.Droid.Views.Abstract;
using MvvmCross.Binding.BindingContext;

namespace VALBETRA.Droid.Views.ProfileInformation
{
    /// <summary>
    /// The main screen's profile tab: the user's photo, name, contacts and transport, and the ways to the profile's settings.
    /// </summary>
    public class MainProfileFragment : BaseFragment<MainProfileViewModel>
    {
        protected override int LayoutId => Resource.Layout.fragment_main_profile;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = base.OnCreateView(inflater, container, savedInstanceState);

            var set = this.CreateBindingSet<MainProfileFragment, MainProfileViewModel>();
            BindSelector(set, view.FindViewById(Resource.Id.contacts_button), view.FindViewById(Resource.Id.contacts_container), ProfileSelectorViewType.CONTACTS);
            BindSelector(set, view.FindViewById(Resource.Id.transport_button), view.FindViewById(Resource.Id.transport_container), ProfileSelectorViewType.TRANSPORT);
            set.Apply();

            return view;
        }

        /// <summary>
        /// The photo covers the top of the profile: the status bar's icons are light over it, else as the theme has them.
        /// </summary>
        public void CheckStatusBarColor()
        {
            var window = Activity?.Window;
            if (window == null)
                return;

            WindowCompat.GetInsetsController(window, window.DecorView).AppearanceLightStatusBars =
                string.IsNullOrEmpty(ViewModel?.PhotoUrl) && !DarkModeExtensions.IsDarkMode();
        }

        private static void BindSelector(MvxFluentBindingDescriptionSet<MainProfileFragment, MainProfileViewModel> set,
            View button, View content, ProfileSelectorViewType viewType)
        {
            set.Bind(button).For("Click").To(vm => vm.SelectedViewTypeChangedCommand).CommandParameter(viewType);
            set.Bind(content).For(v => v.Visibility).To(vm => vm.ProfileSelectorViewType)
                .WithConversion("ProfileSelectorVisibility", (long)viewType);
        }
    }
}
