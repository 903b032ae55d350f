using System;
using System.IO;
using System.Linq;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Units.Associations.Enums;

namespace VALBETRA.Core.Common.Extensions
{
    /// <summary>
    /// What a file's path or link says about it: its name, its format, its kind and its size in words.
    /// </summary>
    public static class FileExtensions
    {
        private static readonly string[] ImageFormats = { "jpg", "jpeg", "png", "bmp", "heic", "heif", "webp" };
        private static readonly string[] DocFormats = { "doc", "docx", "odt", "rtf", "txt" };
        private static readonly string[] ExcelFormats = { "xls", "xlsx", "ods", "csv" };
        private static readonly string[] ZipFormats = { "zip", "rar", "7z" };
        private static readonly string[] SizeSuffixes = { "B", "KB", "MB", "GB", "TB" };

        /// <summary>
        /// The format (extension without the dot, in lower case) of the file at <paramref name="path"/>, or empty.
        /// </summary>
        public static string GetFileFormat(this string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                return string.Empty;
            }

            var withoutQuery = path.Split('?')[0];
            return Path.GetExtension(withoutQuery).TrimStart('.').ToLowerInvariant();
        }

        public static string GetFileName(this string path) => Path.GetFileName(path);

        /// <summary>
        /// Whether the path or link names a picture (a still image or a gif).
        /// </summary>
        public static bool IsImage(this string path)
        {
            var format = path.GetFileFormat();
            return ImageFormats.Contains(format) || format == "gif";
        }

        /// <summary>
        /// The kind of document by its format; fails for a format the app does not handle.
        /// </summary>
        public static TryResult<DocumentType> GetFileType(this string path)
        {
            var format = path.GetFileFormat();
            if (ImageFormats.Contains(format))
            {
                return TryResult.Create(true, DocumentType.IMG);
            }

            if (format == "gif")
            {
                return TryResult.Create(true, DocumentType.GIF);
            }

            if (format == "pdf")
            {
                return TryResult.Create(true, DocumentType.PDF);
            }

            if (DocFormats.Contains(format))
            {
                return TryResult.Create(true, DocumentType.DOC);
            }

            if (ExcelFormats.Contains(format))
            {
                return TryResult.Create(true, DocumentType.EXCEL);
            }

            if (ZipFormats.Contains(format))
            {
                return TryResult.Create(true, DocumentType.ZIP);
            }

            return TryResult.Unsucceed<DocumentType>();
        }

        /// <summary>
        /// A size in bytes in the largest unit that keeps it at least 1, e.g. "1.5 MB".
        /// </summary>
        public static string SizeSuffix(this long value, int decimalPlaces = 1)
        {
            if (value < 0)
            {
                return "-" + SizeSuffix(-value, decimalPlaces);
            }

            var unit = 0;
            var size = (decimal)value;
            while (size >= 1024 && unit < SizeSuffixes.Length - 1)
            {
                size /= 1024;
                unit++;
            }

            var rounded = Math.Round(size, unit == 0 ? 0 : decimalPlaces);
            return $"{rounded.ToString(System.Globalization.CultureInfo.InvariantCulture)} {SizeSuffixes[unit]}";
        }
    }
}
