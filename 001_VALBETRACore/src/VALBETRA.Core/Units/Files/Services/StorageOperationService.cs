/*
 * Builds file paths and saves bytes or streams, passing every disk operation to IFileStoreService.
 * Temporary files go to a folder named after the app under the system temp path, which
 * TempFilePath creates before each use. Kept files go to named folders under local application
 * data through GetFilePath, and CheckFile finds them by base name. A file's name comes from a
 * fresh GUID, from a given name, or from the last segment of a URL with its query removed.
 */
using System;
using System.IO;
using System.Linq;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Settings;
using VALBETRA.Core.Units.Files.Interfaces;

namespace VALBETRA.Core.Units.Files.Services
{
    /// <summary>
    /// Keeps downloaded and picked files: the app's folders for kept files, a temporary folder for the rest.
    /// </summary>
    public class StorageOperationService : IStorageOperationService
    {
        /// <summary>
        /// Appended only when a downloaded image's name has no extension.
        /// </summary>
        private const string DefaultImageExtension = ".jpg";

        private readonly IFileStoreService _fileStoreService;

        public StorageOperationService(IFileStoreService fileStoreService)
        {
            _fileStoreService = fileStoreService;
        }

        /// <summary>
        /// Recomputed on every access; TempFilePath makes sure the folder exists.
        /// </summary>
        private static string TempFolder => Path.Combine(Path.GetTempPath(), AppSettings.AppName);

        public TryResult<string> TryCopy(string originalPath, string fileExtension)
        {
            // A GUID in N format makes a name collision unlikely, so the overwrite flag should not
            // hit another copy. The leading dot is trimmed, so ".pdf" and "pdf" both give one dot.
            string newPath = TempFilePath($"{Guid.NewGuid():N}.{fileExtension.TrimStart('.')}");
            // The new path is passed even when the copy fails.
            return TryResult.Create(_fileStoreService.TryCopy(originalPath, newPath, true), newPath);
        }

        /// <summary>
        /// Keeps only the base of the given name, so "scan.png" with extension "pdf" becomes
        /// scan.pdf. An existing temp file of that name is overwritten.
        /// </summary>
        public TryResult<string> TrySaveTmpFile(byte[] bytes, string name, string extension) =>
            TrySaveFile(TempFilePath($"{Path.GetFileNameWithoutExtension(name)}.{extension.TrimStart('.')}"), bytes);

        public string GetFilePath(string fileName, string format, string fileFolder)
        {
            string folder = _fileStoreService.NativePath(fileFolder);
            _fileStoreService.EnsureFolderExists(folder);
            // A null or empty format leaves the name as given. Otherwise "doc" with ".pdf" or
            // "pdf" gives doc.pdf.
            string name = string.IsNullOrEmpty(format) ? fileName : $"{fileName}.{format.TrimStart('.')}";
            return _fileStoreService.PathCombine(folder, name);
        }

        public TryResult<string> TrySaveFile(string newFilePath, byte[] bytes)
        {
            try
            {
                _fileStoreService.WriteFile(newFilePath, bytes);
                return TryResult.Create(true, newFilePath);
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException || ex is ArgumentException)
            {
                // Failure gives an empty path; exception types not listed propagate.
                return TryResult.Create(false, string.Empty);
            }
        }

        /// <summary>
        /// Finds the kept file whose name, without its extension, is the code.
        /// </summary>
        public TryResult<string> CheckFile(string code, string folderName)
        {
            // Matching is exact and case-sensitive, so "ABC" does not find abc.pdf. When several
            // files share a base name, the first one in the directory listing wins, and that order
            // is not defined.
            string path = _fileStoreService.GetFilesIn(_fileStoreService.NativePath(folderName))
                .FirstOrDefault(file => Path.GetFileNameWithoutExtension(file) == code);
            return TryResult.Create(path != null, path ?? string.Empty);
        }

        public string GetFileFromStreamAndSaveToTempFolder(Stream stream, string url) =>
            SaveToTempFolder(stream, FileNameOf(url));

        public string GetImageFromStreamAndSaveToTempFolder(Stream stream, string url)
        {
            string name = FileNameOf(url);
            // A URL ".../photo?size=2" is saved as photo.jpg, while ".../pic.png" keeps its name.
            return SaveToTempFolder(stream, Path.HasExtension(name) ? name : name + DefaultImageExtension);
        }

        /// <summary>
        /// Unlike the Try methods, this catches no write errors. Downloads with the same name
        /// overwrite each other.
        /// </summary>
        private string SaveToTempFolder(Stream stream, string name)
        {
            string path = TempFilePath(name);
            _fileStoreService.WriteFile(path, stream);
            return path;
        }

        private string TempFilePath(string name)
        {
            _fileStoreService.EnsureFolderExists(TempFolder);
            return _fileStoreService.PathCombine(TempFolder, name);
        }

        private static string FileNameOf(string url)
        {
            // Drops the query string, then takes the last path segment. A null URL, or one ending
            // in a slash, gives an empty name, which is replaced by a GUID.
            string name = Path.GetFileName(url?.Split('?')[0] ?? string.Empty);
            return string.IsNullOrEmpty(name) ? Guid.NewGuid().ToString("N") : name;
        }
    }
}
