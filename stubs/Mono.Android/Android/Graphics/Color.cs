// Stand-in of Mono.Android (the Android host), written for this project: an ARGB colour.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Android.Graphics
{
    public partial struct Color : IEquatable<Color>
    {
        /// <summary>
        /// Android's parseColor also knows names such as lightgrey, navy, olive, silver and teal,
        /// which throw here.
        /// </summary>
        private static readonly Dictionary<string, uint> Named = new Dictionary<string, uint>(StringComparer.OrdinalIgnoreCase)
        {
            { "black", 0xFF000000 }, { "white", 0xFFFFFFFF }, { "red", 0xFFFF0000 }, { "green", 0xFF00FF00 },
            { "blue", 0xFF0000FF }, { "yellow", 0xFFFFFF00 }, { "cyan", 0xFF00FFFF }, { "magenta", 0xFFFF00FF },
            { "gray", 0xFF888888 }, { "grey", 0xFF888888 }, { "lightgray", 0xFFCCCCCC }, { "darkgray", 0xFF444444 },
            { "transparent", 0x00000000 }
        };

        private readonly uint _argb;

        public Color(int argb)
        {
            _argb = unchecked((uint)argb);
        }

        public Color(byte r, byte g, byte b) : this(r, g, b, (byte)255)
        {
        }

        public Color(byte r, byte g, byte b, byte a)
        {
            _argb = (uint)(a << 24 | r << 16 | g << 8 | b);
        }

        public Color(int r, int g, int b) : this((byte)r, (byte)g, (byte)b)
        {
        }

        public Color(int r, int g, int b, int a) : this((byte)r, (byte)g, (byte)b, (byte)a)
        {
        }

        public byte A => (byte)(_argb >> 24);

        public byte R => (byte)(_argb >> 16);

        public byte G => (byte)(_argb >> 8);

        public byte B => (byte)_argb;

        public static Color Transparent => new Color(0);

        public static Color White => new Color(unchecked((int)0xFFFFFFFF));

        public static Color Black => new Color(unchecked((int)0xFF000000));

        public static Color Red => new Color(unchecked((int)0xFFFF0000));

        public static Color Gray => new Color(unchecked((int)0xFF888888));

        public static Color LightGray => new Color(unchecked((int)0xFFCCCCCC));

        public int ToArgb() => unchecked((int)_argb);

        /// <summary>"#RGB", "#ARGB", "#RRGGBB", "#AARRGGBB" or a colour name; anything else throws, as on Android.</summary>
        public static Color ParseColor(string colorString)
        {
            var text = colorString?.Trim() ?? throw new ArgumentException("Unknown color");
            if (text.StartsWith("#", StringComparison.Ordinal))
            {
                var hex = text.Substring(1);
                if (hex.Length == 3 || hex.Length == 4)
                {
                    // Android accepts only six or eight hex digits; this stub also takes three or
                    // four, doubling each digit, so "#f0a" becomes "ff00aa" and then the opaque
                    // "#ffff00aa".
                    hex = string.Concat(Array.ConvertAll(hex.ToCharArray(), c => new string(c, 2)));
                }
                if ((hex.Length == 6 || hex.Length == 8) && uint.TryParse(hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out var value))
                {
                    return new Color(unchecked((int)(hex.Length == 6 ? value | 0xFF000000 : value)));
                }
            }
            else if (Named.TryGetValue(text, out var named))
            {
                return new Color(unchecked((int)named));
            }
            throw new ArgumentException("Unknown color");
        }

        public static Color Argb(int alpha, int red, int green, int blue) => new Color(red, green, blue, alpha);

        public static Color Rgb(int red, int green, int blue) => new Color(red, green, blue);

        public static int GetAlphaComponent(int color) => (color >> 24) & 0xFF;

        public static int GetRedComponent(int color) => (color >> 16) & 0xFF;

        public static int GetGreenComponent(int color) => (color >> 8) & 0xFF;

        public static int GetBlueComponent(int color) => color & 0xFF;

        public static implicit operator int(Color color) => color.ToArgb();

        public bool Equals(Color other) => _argb == other._argb;

        public override bool Equals(object obj) => obj is Color other && Equals(other);

        public override int GetHashCode() => (int)_argb;

        public static bool operator ==(Color left, Color right) => left.Equals(right);

        public static bool operator !=(Color left, Color right) => !left.Equals(right);

        public override string ToString() => "#" + _argb.ToString("x8");
    }
}
