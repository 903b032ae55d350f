/*
 * Reports the MIME types the Android app accepts for files: PDF and image first, then the Doc and
 * Xls type lists from MimeTypeExtensions.
 */
using System.Collections.Generic;
using Android;
using VALBETRA.Core.Common.Extensions;
using VALBETRA.Core.PlatformAbstractions;

namespace VALBETRA.Droid.Services
{
    public class DroidFileHelperService : IFileHelperService
    {        
        public List<string> SupportedFileTypes { get
            {
                // A new list is built on every read, so callers may change it without affecting
                // later reads.
                var result = new List<string>
                {
                    MimeTypeExtensions.PdfMimeType,
                    MimeTypeExtensions.ImageType
                };
                result.AddRange(MimeTypeExtensions.DocMimeTypes);
                result.AddRange(MimeTypeExtensions.XlsMimeTypes);
                return result;
            }
        }
    }
}
