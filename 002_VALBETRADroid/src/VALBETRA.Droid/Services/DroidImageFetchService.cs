/*
 * Scans the public Pictures folder and all its subfolders on a worker thread, picking out image
 * files by extension. It returns them newest first as photos tagged with their folder. Each
 * folder's bucket id is its index among all folders sorted by path.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using VALBETRA.Core.PlatformAbstractions;
using VALBETRA.Core.ViewModels.Media;

namespace VALBETRA.Droid.Services
{
    /// <summary>
    /// The device's gallery: the image files under its pictures folder, newest first, one bucket a folder.
    /// </summary>
    public class DroidImageFetchService : IImageFetchService
    {
        private static readonly string[] ImageExtensions = { ".jpg", ".jpeg", ".png", ".gif", ".bmp", ".webp", ".heic" };

        public Task<List<Photo>> FetchImages()
        {
            return Task.Run(() =>
            {
                var root = Android.OS.Environment.GetExternalStoragePublicDirectory(Android.OS.Environment.DirectoryPictures).AbsolutePath;
                // With no Pictures folder, the answer is an empty list, not an error.
                if (string.IsNullOrEmpty(root) || !Directory.Exists(root))
                {
                    return new List<Photo>();
                }

                // Extensions are lowercased before matching, so "IMG.JPG" matches ".jpg".
                var files = Directory.EnumerateFiles(root, "*", SearchOption.AllDirectories)
                    .Where(x => ImageExtensions.Contains(Path.GetExtension(x).ToLowerInvariant()))
                    .Select(x => new FileInfo(x))
                    .OrderByDescending(x => x.LastWriteTimeUtc)
                    .ToList();

                // Bucket ids follow sorted folder paths, not dates: files in "/Pictures/A" and
                // "/Pictures/B" get 0 and 1.
                var buckets = files.Select(x => x.DirectoryName).Distinct().OrderBy(x => x).ToList();

                return files.Select(x => new Photo
                {
                    PathToPhoto = x.FullName,
                    BucketId = buckets.IndexOf(x.DirectoryName),
                    BucketName = x.Directory?.Name
                }).ToList();
            });
        }
    }
}
