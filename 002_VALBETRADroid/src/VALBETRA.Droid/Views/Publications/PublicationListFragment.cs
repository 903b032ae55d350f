using AndroidX.AppCompat.App;
using VALBETRA.Core.ViewModels.Publications;
using VALBETRA.Droid.Interfaces;
using VALBETRA.Droid.Views.Abstract;
using Toolbar = AndroidX.AppCompat.Widget.Toolbar;

namespace VALBETRA.Droid.Views.Publications
{
    /// <summary>
    /// The main screen's publications tab: the feed, its filters and the publications the user may create.
    /// </summary>
    public class PublicationListFragment : BaseFragment<PublicationListViewModel>, IFragmentWithSupportActionBar
    {
        protected override int LayoutId => Resource.Layout.fragment_publication_list;

        public void TryRefreshSupportActionBar()
        {
            if (Activity is AppCompatActivity activity && View?.FindViewById<Toolbar>(Resource.Id.toolbar) is Toolbar toolbar)
                activity.SetSupportActionBar(toolbar);
        }
    }
}
