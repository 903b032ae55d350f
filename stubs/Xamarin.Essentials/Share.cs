// Stand-in for the Xamarin.Essentials package, written for this project. A desktop process has no share
// sheet: each request is handed to whatever host listens for it.
using System;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public class ShareFile
    {
        public ShareFile(string fullPath)
        {
            FullPath = fullPath;
        }

        public string FullPath { get; }
    }

    public class ShareFileRequest
    {
        public ShareFileRequest(string title, ShareFile file)
        {
            File = file;
        }

        public ShareFile File { get; }
    }

    public static class Share
    {
        public static event EventHandler<ShareFileRequest> Requested;

        public static Task RequestAsync(ShareFileRequest request)
        {
            Requested?.Invoke(null, request ?? throw new ArgumentNullException(nameof(request)));
            return Task.CompletedTask;
        }
    }
}
