// Stand-in of Xamarin.Android.PluxPdf, written for this project: the PDF viewer keeps the document it was given to
// show (its bytes); there is no PDF rendering here.
using System;
using System.IO;
using global::Android.Content;
using global::Android.Widget;

namespace Xamarin.Android.PluxPdf.PluxPdfViewer
{
    /// <summary>The language of the viewer's own texts.</summary>
    public enum Locale
    {
        English
    }

    public partial class PluxPdfViewer : FrameLayout
    {
        public PluxPdfViewer(Context context, Locale locale) : base(context)
        {
            Locale = locale;
        }

        public Locale Locale { get; }

        /// <summary>The bytes of the document shown, once one is loaded.</summary>
        public byte[] Document { get; private set; }

        public void LoadPdf(Stream stream)
        {
            using var copy = new MemoryStream();
            stream.CopyTo(copy);
            Document = copy.ToArray();
        }
    }
}
