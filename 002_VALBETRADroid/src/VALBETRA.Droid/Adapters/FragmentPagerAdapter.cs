using System.Collections.Generic;
using AndroidX.Fragment.App;

namespace VALBETRA.Droid.Adapters
{
    /// <summary>
    /// The pages of a pager made of fragments, in the order they are added.
    /// </summary>
    public class FragmentPagerAdapter : AndroidX.Fragment.App.FragmentPagerAdapter
    {
        private readonly List<Fragment> _fragments = new List<Fragment>();

        public FragmentPagerAdapter(FragmentManager fragmentManager) : base(fragmentManager)
        {
        }

        public override int Count => _fragments.Count;

        public void AddFragments(IEnumerable<Fragment> fragments)
        {
            _fragments.AddRange(fragments);
            NotifyDataSetChanged();
        }

        public override Fragment GetItem(int position)
        {
            return _fragments[position];
        }
    }
}
