// Stand-in of Mono.Android (the Android host), written for this project: a colour for each view state.
namespace Android.Content.Res
{
    public partial class ColorStateList : Java.Lang.Object
    {
        private readonly int[][] _states;
        private readonly int[] _colors;

        public ColorStateList(int[][] states, int[] colors)
        {
            _states = states;
            _colors = colors;
        }

        public static ColorStateList ValueOf(Android.Graphics.Color color) => new ColorStateList(new[] { new int[0] }, new[] { color.ToArgb() });

        /// <summary>
        /// Last colour here; Android takes the first empty-state entry's colour, else the first
        /// colour.
        /// </summary>
        public int DefaultColor => _colors.Length > 0 ? _colors[^1] : 0;

        public int GetColorForState(int[] stateSet, int defaultColor)
        {
            for (var i = 0; i < _states.Length; i++)
            {
                if (System.Array.TrueForAll(_states[i], s => s > 0 ? System.Array.IndexOf(stateSet ?? new int[0], s) >= 0 : System.Array.IndexOf(stateSet ?? new int[0], -s) < 0))
                {
                    return _colors[i];
                }
            }
            return defaultColor;
        }
    }
}
