// Stand-in of Mono.Android (the Android host), written for this project: drawables keep what they were made
// from (a colour, a resource id, a tint) and draw nothing.
using Android.Content.Res;

namespace Android.Graphics.Drawables
{
    public abstract partial class Drawable : Java.Lang.Object
    {
        /// <summary>The drawable resource this drawable was loaded from, or 0.</summary>
        public int ResourceId { get; set; }

        public int Alpha { get; set; } = 255;

        /// <summary>The level (0 to 10000) that level-aware drawables, such as a clip, show.</summary>
        public int Level { get; private set; }

        public bool SetLevel(int level)
        {
            var changed = Level != level;
            Level = level;
            return changed;
        }

        public ColorFilter ColorFilter { get; private set; }

        public ColorStateList TintList { get; private set; }

        public virtual int IntrinsicWidth => -1;

        public virtual int IntrinsicHeight => -1;

        public Rect Bounds { get; private set; } = new Rect();

        public void SetBounds(int left, int top, int right, int bottom) => Bounds = new Rect(left, top, right, bottom);

        public virtual void SetColorFilter(ColorFilter colorFilter) => ColorFilter = colorFilter;

        public void SetColorFilter(Color color, PorterDuff.Mode mode) => SetColorFilter(new PorterDuffColorFilter(color, mode));

        public void ClearColorFilter() => ColorFilter = null;

        public virtual void SetTint(int tintColor) => TintList = ColorStateList.ValueOf(new Color(tintColor));

        public virtual void SetTintList(ColorStateList tint) => TintList = tint;

        public virtual Drawable Mutate() => this;

        public virtual void Draw(Canvas canvas)
        {
        }
    }

    public partial class ColorDrawable : Drawable
    {
        public ColorDrawable()
        {
        }

        public ColorDrawable(Color color)
        {
            Color = color;
        }

        public Color Color { get; set; }
    }
}
