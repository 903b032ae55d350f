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

        public void TryRefreshSupportActionBar()
        {
            if (Activity is AppCompatActivity activity && View?.FindViewById<Toolbar>(Resource.Id.toolbar) is Toolbar toolbar)
                activity.SetSupportActionBar(toolbar);
        }
    }
}
