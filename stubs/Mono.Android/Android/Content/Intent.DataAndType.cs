// Stand-in of Mono.Android (the Android host), written for this project: an intent's data with its MIME type,
// set together (on Android setting one alone clears the other).
namespace Android.Content
{
    public partial class Intent
    {
        public Intent SetDataAndType(Android.Net.Uri data, string type)
        {
            Data = data;
            Type = type;
            return this;
        }
    }
}
