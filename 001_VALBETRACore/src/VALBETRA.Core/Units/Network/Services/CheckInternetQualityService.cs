/*
 * Reports the connection as fast when a GET to the base URI returns its full response within one
 * second.
 */
using System;
using System.Threading.Tasks;
using VALBETRA.Core.Settings;
using VALBETRA.Core.Units.Network.Interfaces;

namespace VALBETRA.Core.Units.Network.Services
{
    public class CheckInternetQualityService : ICheckInternetQualityService
    {
        public async Task<bool> IsInternetFast()
        {
            try
            {
                using var client = new System.Net.Http.HttpClient { Timeout = TimeSpan.FromMilliseconds(1000) };

                using var request = new System.Net.Http.HttpRequestMessage(System.Net.Http.HttpMethod.Get, SettingUriService.BaseUri);
                using var _ = await client.SendAsync(request, System.Net.Http.HttpCompletionOption.ResponseContentRead).ConfigureAwait(false);

                return true;
            }
            catch (TaskCanceledException)
            {
                // The one-second client timeout surfaces as TaskCanceledException, the only case
                // reported as slow.
                return false;
            }
            catch (Exception)
            {
                // Any other failure, such as a refused connection, still reports fast, and any
                // status code counts as a response.
                return true;
            }
        }
    }
}
