// Stand-in of Mono.Android (the Android host), written for this project: the screen of the stand-in device,
// a 1080 x 1920 phone at 420 dpi.
using System;
using System.Globalization;

namespace Android.Util
{
    public partial class DisplayMetrics : Java.Lang.Object
    {
        public int WidthPixels = 1080;
        public int HeightPixels = 1920;
        public float Density = 2.625f;
        /// <summary>
        /// Fixed at the density, as at a font scale of 1; on Android it follows the user's font
        /// size setting.
        /// </summary>
        public float ScaledDensity = 2.625f;
        public int DensityDpi = 420;
        public float Xdpi = 420;
        public float Ydpi = 420;

        /// <summary>A dimension text ("16dp", "14sp", "2px", "1in") in pixels.</summary>
        internal float ToPixels(string dimension)
        {
            var text = dimension.Trim();
            var unit = text.Length >= 2 && char.IsLetter(text[^1]) ? text.Substring(text.Length - (text.EndsWith("dip", StringComparison.Ordinal) ? 3 : 2)) : "px";
            var number = float.Parse(unit == "px" && !text.EndsWith("px", StringComparison.Ordinal) ? text : text.Substring(0, text.Length - unit.Length), CultureInfo.InvariantCulture);
            return TypedValue.ApplyDimension(unit switch
            {
                "dp" or "dip" => ComplexUnitType.Dip,
                "sp" => ComplexUnitType.Sp,
                "pt" => ComplexUnitType.Pt,
                "in" => ComplexUnitType.In,
                "mm" => ComplexUnitType.Mm,
                _ => ComplexUnitType.Px
            }, number, this);
        }
    }

    public enum ComplexUnitType
    {
        Px = 0,
        Dip = 1,
        Sp = 2,
        Pt = 3,
        In = 4,
        Mm = 5
    }

    public partial class TypedValue : Java.Lang.Object
    {
        public static float ApplyDimension(ComplexUnitType unit, float value, DisplayMetrics metrics) => unit switch
        {
            ComplexUnitType.Dip => value * metrics.Density,
            ComplexUnitType.Sp => value * metrics.ScaledDensity,
            ComplexUnitType.Pt => value * metrics.Xdpi / 72f,
            ComplexUnitType.In => value * metrics.Xdpi,
            ComplexUnitType.Mm => value * metrics.Xdpi / 25.4f,
            _ => value
        };
    }
}
