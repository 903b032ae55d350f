/*
 * Local storage helpers: copy a file with a given extension, save bytes to a temporary file or a
 * given path, build a file path, check a file by code in a folder, and save a stream from a URL
 * into a temporary folder as a file or an image.
 */
using System.IO;
using VALBETRA.Core.Common.Models;

namespace VALBETRA.Core.Units.Files.Interfaces
{
    public interface IStorageOperationService
    {
        TryResult<string> TryCopy(string originalPath, string fileExtension);
        TryResult<string> TrySaveTmpFile(byte[] bytes, string name, string extension);
        string GetFilePath(string fileName, string format, string fileFolder);

        TryResult<string> TrySaveFile(string newFilePath, byte[] bytes);

        TryResult<string> CheckFile(string code, string folderName);

        string GetFileFromStreamAndSaveToTempFolder(Stream stream, string url);
        string GetImageFromStreamAndSaveToTempFolder(Stream stream, string url);
    }
}
