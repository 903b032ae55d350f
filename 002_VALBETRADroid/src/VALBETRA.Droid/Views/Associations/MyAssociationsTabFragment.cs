using Android.OS;
using Android.Views;
using AndroidX.AppCompat.App;
using VALBETRA.Core.ViewModels.Associations;
using VALBETRA.Droid.Interfaces;
using VALBETRA.Droid.Views.Abstract;
using Toolbar = AndroidX.AppCompat.Widget.Toolbar;

namespace VALBETRA.Droid.Views.Associations
{
    /// <summary>
    /// The main screen's associations tab: the user's association cards, the chosen card's menu and the new version's note.
    /// </summary>
    public class MyAssociationsTabFragment : BaseFragment<MyAssociationsTabViewModel>, IFragmentWithSupportActionBar
    {
        protected override int LayoutId => Resource.Layout.fragment_my_associations_tab;

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            // the user's flats come from the server when the tab is first shown, as the refresh button loads them again
            ViewModel?.ReloadCommand.Execute(null);
        }

        public void TryRefreshSupportActionBar()
        {
            if (Activity is AppCompatActivity activity && View?.FindViewById<Toolbar>(Resource.Id.toolbar) is Toolbar toolbar)
                activity.SetSupportActionBar(toolbar);
        }
    }
}
