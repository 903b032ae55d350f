namespace VALBETRA.Core.PlatformAbstractions
{
    public interface IOpenFileService
    {
        /// <summary>
        /// Opens the file at <paramref name="filePath"/> in an app of the device, showing it as <paramref name="fileName"/>.
        /// </summary>
        void OpenFile(string filePath, string fileName);
    }
}
