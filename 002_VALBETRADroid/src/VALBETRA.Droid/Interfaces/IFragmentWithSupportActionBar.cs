namespace VALBETRA.Droid.Interfaces
{
    /// <summary>
    /// A fragment that puts its own toolbar up as the activity's action bar when it is shown.
    /// </summary>
    public interface IFragmentWithSupportActionBar
    {
        void TryRefreshSupportActionBar();
    }
}
