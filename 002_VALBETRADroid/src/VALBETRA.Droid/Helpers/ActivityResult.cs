using Android.App;
using Android.Content;

namespace VALBETRA.Droid.Helpers
{
    /// <summary>
    /// The result an activity started for result hands back: its result code and data.
    /// </summary>
    public class ActivityResult
    {
        public Result Result { get; set; }

        public Intent Intent { get; set; }
    }
}
