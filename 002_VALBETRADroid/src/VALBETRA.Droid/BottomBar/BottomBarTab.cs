namespace VALBETRA.Droid.BottomBar
{
    /// <summary>
    /// A tab of the bottom bar: its icon and its title.
    /// </summary>
    public class BottomBarTab
    {
        public BottomBarTab(int iconResource, string title)
        {
            IconResource = iconResource;
            Title = title;
        }

        public int IconResource { get; }

        public string Title { get; }
    }
}
