/*
 * Asks the platform store for an app review once, after a set number of earlier calls. The call
 * count and a "requested" flag are both kept in the settings store, so they last across launches.
 */
using System.Threading.Tasks;
using VALBETRA.Core.PlatformAbstractions;
using VALBETRA.Core.Settings;
using VALBETRA.Core.Units.ProfileInformation.Interfaces;
using Plugin.StoreReview;

namespace VALBETRA.Core.Units.ProfileInformation.Services
{
    public class RateApplicationService : IRateApplicationService
    {
        private readonly ISettingsBaseService _settingsBaseService;
        private bool _isReviewAlreadyRequested;
        private int  _requestsCount;
        
        public RateApplicationService(ISettingsBaseService settingsBaseService)
        {
            _settingsBaseService = settingsBaseService;
            _isReviewAlreadyRequested = _settingsBaseService.Get(false, nameof(IsReviewAlreadyRequested));
            _requestsCount = _settingsBaseService.Get(0, nameof(RequestsCount));
        }

        private bool IsReviewAlreadyRequested
        {
            get => _isReviewAlreadyRequested;
            set
            {
                _isReviewAlreadyRequested = value;
                _settingsBaseService.Set(value, nameof(IsReviewAlreadyRequested));
            }
        }
        
        private int RequestsCount
        {
            get => _requestsCount;
            set
            {
                _requestsCount = value;
                _settingsBaseService.Set(value, nameof(RequestsCount));
            }
        }

        public async Task RequestReview()
        {
            // Unsupported platforms return at once, and the count is not changed.
            if (!CrossStoreReview.IsSupported)
            {
                return;
            }
            
            if (IsReviewAlreadyRequested)
            {
                return;
            }

            // Calls below the threshold only increase the count. For example, with a threshold of
            // 3, calls one to three raise the count from 0 to 3 and return, and the fourth call
            // shows the prompt.
            if (RequestsCount < AppSettings.DefaultLaunchCountBeforeRequestReview)
            {
                RequestsCount++;
                return;
            }

            // Waits 1.5 seconds before showing the prompt.
            await Task.Delay(1500);

            await CrossStoreReview.Current.RequestReview(false);
            // The flag is set after the request completes, and from then on every call returns
            // early.
            IsReviewAlreadyRequested = true;
        }
    }
}
