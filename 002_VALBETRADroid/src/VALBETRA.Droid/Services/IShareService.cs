using System.Threading.Tasks;

namespace VALBETRA.Droid.Services
{
    /// <summary>
    /// Shares texts, links, images and files through the platform's share sheet, and saves images to the device.
    /// </summary>
    public interface IShareService
    {
        Task<bool> SaveImage(string imagePath);

        void ShareItem(string text, string imagePath);

        void SystemFileShare(string fullPath);

        void SystemTextShare(string text);

        void SystemUrlShare(string url);
    }
}
