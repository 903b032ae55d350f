// Stand-in of the AndroidX libraries (swiperefreshlayout), written for this project: the circular progress drawable,
// which keeps its look and whether it was started; nothing is drawn or turns.
using Android.Content;
using Android.Graphics.Drawables;

namespace AndroidX.SwipeRefreshLayout.Widget
{
    public partial class CircularProgressDrawable : Drawable
    {
        public CircularProgressDrawable(Context context)
        {
        }

        public float StrokeWidth { get; set; }

        public float CenterRadius { get; set; }

        public int[] ColorSchemeColors { get; private set; }

        public bool IsRunning { get; private set; }

        public void SetColorSchemeColors(params int[] colors) => ColorSchemeColors = colors;

        public void Start() => IsRunning = true;
    }
}
