/*
 * A thin layer over System.IO used by StorageOperationService. It resolves folders under the local
 * application data folder and creates parent folders before writes and copies. TryCopy and
 * TryReadBinaryFileAsync turn the expected I/O errors into false or an unsucceeded TryResult,
 * while the WriteFile overloads let exceptions reach the caller.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Units.Files.Interfaces;

namespace VALBETRA.Core.Units.Files.Services
{
    /// <summary>
    /// Files in the app's own storage: folders under the local application data folder.
    /// </summary>
    public class FileStoreService : IFileStoreService
    {
        /// <summary>
        /// A missing file reports 0, the same as an empty one.
        /// </summary>
        public long GetFileSize(string pathToFile) =>
            File.Exists(pathToFile) ? new FileInfo(pathToFile).Length : 0;

        /// <summary>
        /// SpecialFolderOption.Create creates the base folder if needed. The subfolder itself is
        /// not created, so callers use EnsureFolderExists.
        /// </summary>
        public string NativePath(string folderName) =>
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), folderName);

        /// <summary>
        /// Directory.CreateDirectory does nothing when the folder exists, so it is safe to call
        /// before every write.
        /// </summary>
        public void EnsureFolderExists(string pathToFolder) => Directory.CreateDirectory(pathToFolder);

        public string PathCombine(string path1, string path2) => Path.Combine(path1, path2);

        public bool TryCopy(string oldPath, string newPath, bool overwrite)
        {
            try
            {
                // Creates the target's folder first so that copying into a new folder works. A
                // newPath with no directory part gives an empty name here, and the resulting
                // ArgumentException is caught below as false.
                EnsureFolderExists(Path.GetDirectoryName(newPath));
                File.Copy(oldPath, newPath, overwrite);
                return true;
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException || ex is ArgumentException)
            {
                return false;
            }
        }

        public async Task<TryResult<byte[]>> TryReadBinaryFileAsync(string path, CancellationToken token)
        {
            try
            {
                // Cancellation through the token is reported as an unsucceeded result and is not
                // rethrown.
                return TryResult.Create(true, await File.ReadAllBytesAsync(path, token).ConfigureAwait(false));
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException || ex is OperationCanceledException)
            {
                return TryResult.Unsucceed<byte[]>();
            }
        }

        /// <summary>
        /// Unlike TryCopy, this method catches nothing.
        /// </summary>
        public void WriteFile(string path, byte[] bytes)
        {
            EnsureFolderExists(Path.GetDirectoryName(path));
            File.WriteAllBytes(path, bytes);
        }

        public void WriteFile(string path, Stream stream)
        {
            EnsureFolderExists(Path.GetDirectoryName(path));
            using FileStream file = File.Create(path);
            // File.Create truncates an existing file. CopyTo copies from the stream's current
            // position, and the using declaration closes the file when the method ends.
            stream.CopyTo(file);
        }

        /// <summary>
        /// A missing folder gives an empty list. Only files directly in the folder are listed, not
        /// those in subfolders.
        /// </summary>
        public List<string> GetFilesIn(string pathToFolder) =>
            Directory.Exists(pathToFolder) ? Directory.GetFiles(pathToFolder).ToList() : new List<string>();
    }
}
