// Stand-in of Mono.Android (the Android host), written for this project: an Android URI over .NET's parser.
using System;
using Android.OS;

namespace Android.Net
{
    public partial class Uri : Java.Lang.Object, IParcelable
    {
        private readonly string _text;

        private Uri(string text)
        {
            // A null string gives an empty URI here, unlike Android, where parsing null throws.
            _text = text ?? string.Empty;
        }

        public static Uri Parse(string uriString) => new Uri(uriString);

        public static Uri FromFile(Java.IO.File file) => new Uri("file://" + file.AbsolutePath);

        private System.Uri Parsed => System.Uri.TryCreate(_text, UriKind.Absolute, out var uri) ? uri : null;

        public string Scheme => Parsed?.Scheme;

        public string Host => Parsed?.Host;

        /// <summary>
        /// Any user info is dropped here, unlike Android's authority, which keeps it before the
        /// host.
        /// </summary>
        public string Authority => Parsed == null ? null : Parsed.IsDefaultPort ? Parsed.Host : Parsed.Host + ":" + Parsed.Port;

        public System.Collections.Generic.IList<string> PathSegments => (Path ?? string.Empty).Split('/', StringSplitOptions.RemoveEmptyEntries);

        public string Path => Parsed != null ? System.Uri.UnescapeDataString(Parsed.AbsolutePath) : _text;

        public string LastPathSegment => Path?.TrimEnd('/').Split('/')[^1];

        public string GetQueryParameter(string key)
        {
            var query = Parsed?.Query?.TrimStart('?');
            if (string.IsNullOrEmpty(query)) return null;
            foreach (var pair in query.Split('&'))
            {
                var parts = pair.Split(new[] { '=' }, 2);
                if (System.Uri.UnescapeDataString(parts[0]) == key)
                {
                    return parts.Length > 1 ? System.Uri.UnescapeDataString(parts[1].Replace('+', ' ')) : string.Empty;
                }
            }
            return null;
        }

        public override string ToString() => _text;
    }
}
