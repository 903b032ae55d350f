/*
 * File system helper: file sizes, native folder paths, folder creation, path joining, copying,
 * asynchronous binary reads, writes from bytes or a stream, and listing the files in a folder.
 */
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using VALBETRA.Core.Common.Models;

namespace VALBETRA.Core.Units.Files.Interfaces
{
    public interface IFileStoreService
    {
        long GetFileSize(string pathToFile);
        string NativePath(string folderName);
        void EnsureFolderExists(string pathToFolder);
        string PathCombine(string path1, string path2);

        /// <summary>
        /// Reports success as a bool, and overwrite decides whether an existing target is replaced.
        /// </summary>
        bool TryCopy(string oldPath, string newPath, bool overwrite);
        
        Task<TryResult<byte[]>> TryReadBinaryFileAsync(string path, CancellationToken token);

        void WriteFile(string path, byte[] bytes);
        void WriteFile(string path, Stream stream);

        List<string> GetFilesIn(string pathToFolder);
    }
}
