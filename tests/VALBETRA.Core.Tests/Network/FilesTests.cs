using System;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using MvvmCross;
using VALBETRA.Core.Settings;
using VALBETRA.Core.Tests.SignIn;
using VALBETRA.Core.Units.Files.Interfaces;
using VALBETRA.Core.Units.Network.Interfaces;
using VALBETRA.Core.Units.Network.Models;
using Xunit;

namespace VALBETRA.Core.Tests.Network
{
    [Collection(SignInHost.Collection)]
    public class FilesTests
    {
        [Fact]
        public async Task A_file_is_downloaded_from_the_storage_with_the_token_kept_and_found_again_without_a_second_download()
        {
            var token = Jwt.For("user-1");
            // A unique code keeps a file from an earlier run from counting as already downloaded.
            var code = $"doc-{Guid.NewGuid():N}";
            // The file is only served with the session's token. Anything else gets 401.
            using var server = new LoopbackServer(request => request.Authorization == $"Bearer {token}" ? (200, "%PDF-1.4") : (401, "{}"))
            {
                ContentType = "application/pdf"
            };
            SignInHost.Start();
            // Points the app at the local server.
            SettingUriService.BaseUri = server.Address;
            Mvx.IoCProvider.Resolve<ISessionService>().TempToken = new JWToken(token);
            var downloads = Mvx.IoCProvider.Resolve<IDownloadFileService>();

            var first = await downloads.TryCheckFileAndDownload(code, $"{code}.pdf");
            // The second call finds the file on disk, so the server still sees one request.
            var second = await downloads.TryCheckFileAndDownload(code, $"{code}.pdf");

            try
            {
                Assert.True(first.OperationSucceeded);
                Assert.Equal("%PDF-1.4", Encoding.UTF8.GetString(File.ReadAllBytes(first.Result)));
                Assert.Equal($"/storage/get/{code}", Assert.Single(server.Requests).Path);
                Assert.Equal(first.Result, second.Result);
            }
            finally
            {
                // The result is the local path of the downloaded file.
                File.Delete(first.Result);
            }
        }
    }
}
