// Stand-in of Glide (Bumptech.Glide.Load.Model), written for this project: an address to load with its headers.
using System.Collections.Generic;

namespace Bumptech.Glide.Load.Model
{
    public interface IHeaders : Android.Runtime.IJavaObject
    {
        IDictionary<string, string> Headers { get; }
    }

    public partial class GlideUrl : Java.Lang.Object
    {
        /// <summary>
        /// Headers stay null here, where the library uses its default headers.
        /// </summary>
        public GlideUrl(string url) : this(url, null)
        {
        }

        /// <summary>
        /// Nothing is checked here; the library throws on an empty address or null headers.
        /// </summary>
        public GlideUrl(string url, IHeaders headers)
        {
            Url = url;
            Headers = headers;
        }

        public string Url { get; }

        public IHeaders Headers { get; }

        public override string ToString() => Url;
    }

    public sealed partial class LazyHeaders : Java.Lang.Object, IHeaders
    {
        private LazyHeaders(IDictionary<string, string> headers)
        {
            Headers = headers;
        }

        public IDictionary<string, string> Headers { get; }

        public sealed partial class Builder : Java.Lang.Object
        {
            private readonly Dictionary<string, string> _headers = new Dictionary<string, string>();

            public Builder AddHeader(string key, string value)
            {
                _headers[key] = _headers.TryGetValue(key, out var old) ? old + "," + value : value;
                return this;
            }

            public LazyHeaders Build() => new LazyHeaders(new Dictionary<string, string>(_headers));
        }
    }
}
