// Stand-in of Mono.Android (the Android host), written for this project: the attributes of a layout element,
// read from the layout's XML as the inflater walks it.
using System;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;

namespace Android.Util
{
    public interface IAttributeSet : IJavaObject
    {
        int AttributeCount { get; }

        string GetAttributeName(int index);

        string GetAttributeValue(int index);

        string GetAttributeValue(string namespaceUri, string name);

        int GetAttributeResourceValue(string namespaceUri, string attribute, int defaultValue);

        bool GetAttributeBooleanValue(string namespaceUri, string attribute, bool defaultValue);

        int GetAttributeIntValue(string namespaceUri, string attribute, int defaultValue);

        float GetAttributeFloatValue(string namespaceUri, string attribute, float defaultValue);
    }

    /// <summary>The attribute set of one layout element.</summary>
    public sealed class AttributeSet : Java.Lang.Object, IAttributeSet
    {
        public const string AndroidNamespace = "http://schemas.android.com/apk/res/android";
        public const string AppNamespace = "http://schemas.android.com/apk/res-auto";

        private readonly XAttribute[] _attributes;

        public AttributeSet(XElement element)
        {
            Element = element;
            _attributes = element.Attributes().Where(a => !a.IsNamespaceDeclaration).ToArray();
        }

        public XElement Element { get; }

        public int AttributeCount => _attributes.Length;

        public string GetAttributeName(int index) => _attributes[index].Name.LocalName;

        public string GetAttributeValue(int index) => _attributes[index].Value;

        /// <summary>An attribute by namespace and name; a null or empty namespace matches any ("app" attributes are read so).</summary>
        public string GetAttributeValue(string namespaceUri, string name)
        {
            var attribute = _attributes.FirstOrDefault(a => a.Name.LocalName == name && (string.IsNullOrEmpty(namespaceUri) || a.Name.NamespaceName == namespaceUri
                || (namespaceUri == AppNamespace && a.Name.NamespaceName != AndroidNamespace)));
            return attribute?.Value;
        }

        public int GetAttributeResourceValue(string namespaceUri, string attribute, int defaultValue)
        {
            var id = Content.Res.Resources.App.ResolveReference(GetAttributeValue(namespaceUri, attribute));
            return id != 0 ? id : defaultValue;
        }

        public bool GetAttributeBooleanValue(string namespaceUri, string attribute, bool defaultValue) =>
            bool.TryParse(GetAttributeValue(namespaceUri, attribute), out var value) ? value : defaultValue;

        public int GetAttributeIntValue(string namespaceUri, string attribute, int defaultValue) =>
            int.TryParse(GetAttributeValue(namespaceUri, attribute), NumberStyles.Integer, CultureInfo.InvariantCulture, out var value) ? value : defaultValue;

        public float GetAttributeFloatValue(string namespaceUri, string attribute, float defaultValue) =>
            float.TryParse(GetAttributeValue(namespaceUri, attribute), NumberStyles.Float, CultureInfo.InvariantCulture, out var value) ? value : defaultValue;

        /// <summary>A text attribute: a "@string/…" reference is looked up, anything else is the text itself.</summary>
        public static string ToText(Context context, string value)
        {
            var id = value != null && value.StartsWith("@string/", StringComparison.Ordinal) ? Content.Res.Resources.App.ResolveReference(value) : 0;
            return id != 0 ? (context?.Resources ?? Content.Res.Resources.App).GetString(id) : value;
        }

        public static Drawable ToDrawable(Context context, string value)
        {
            if (string.IsNullOrEmpty(value) || value == "@null") return null;
            var resources = context?.Resources ?? Content.Res.Resources.App;
            if (value.StartsWith("#", StringComparison.Ordinal)) return new ColorDrawable(Color.ParseColor(value));
            var id = resources.ResolveReference(value);
            if (id == 0) return null;
            return resources.GetResourceTypeName(id) == "color" ? new ColorDrawable(resources.GetColor(id)) { ResourceId = id } : resources.GetDrawable(id);
        }

        public static Color? ToColor(Context context, string value)
        {
            if (string.IsNullOrEmpty(value) || value == "@null") return null;
            if (value.StartsWith("#", StringComparison.Ordinal)) return Color.ParseColor(value);
            var resources = context?.Resources ?? Content.Res.Resources.App;
            var id = resources.ResolveReference(value);
            return id == 0 ? null : resources.GetColor(id);
        }

        /// <summary>
        /// A null value gives wrap_content (-2) here, whereas Android's layout dimension lookup
        /// throws when layout_width or layout_height is missing.
        /// </summary>
        public static int ToLayoutSize(Context context, string value) => value switch
        {
            null => -2,
            "match_parent" or "fill_parent" => -1,
            "wrap_content" => -2,
            _ => ToDimension(context, value, -2)
        };

        public static int ToDimension(Context context, string value, int defaultValue)
        {
            if (string.IsNullOrEmpty(value)) return defaultValue;
            var resources = context?.Resources ?? Content.Res.Resources.App;
            var id = resources.ResolveReference(value);
            // A raw dimension is rounded by Math.Round, half to even, and can come out 0.
            // Android's pixel size rounds half up and keeps any non-zero size at least one pixel,
            // so "0.1dp" (0.2625 px) gives 0 here but 1 there.
            return id != 0 ? resources.GetDimensionPixelSize(id) : (int)Math.Round(resources.DisplayMetrics.ToPixels(value));
        }
    }
}
