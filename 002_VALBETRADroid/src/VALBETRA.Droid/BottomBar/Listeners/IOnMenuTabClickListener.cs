namespace VALBETRA.Droid.BottomBar.Listeners
{
    /// <summary>
    /// Hears the user select a tab of the bottom bar.
    /// </summary>
    public interface IOnMenuTabClickListener
    {
        void OnMenuTabSelected(int index);
    }
}
