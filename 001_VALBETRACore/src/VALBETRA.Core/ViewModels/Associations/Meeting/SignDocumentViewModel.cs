/*
 * Requests a signing link for one meeting file and opens it outside the app. Prepare reads the
 * file path, meeting id and file id from the parameter, and Sign passes the two ids to
 * GetSignLink. A failure shows an alert with the server's error key and keeps the screen open; a
 * success opens the returned deeplink and then closes the screen. FilePath is exposed for binding
 * and is not used by Sign.
 */
using System.Threading.Tasks;
using System.Windows.Input;
using VALBETRA.Core.Common.Extensions;
using VALBETRA.Core.PlatformAbstractions;
using VALBETRA.Core.Units.Associations.API.Interfaces;
using VALBETRA.Core.Units.Associations.ViewModelParameters.Meeting;
using VALBETRA.Core.ViewModels.Abstract;

namespace VALBETRA.Core.ViewModels.Associations.Meeting
{
    public class SignDocumentViewModel : BaseViewModel
    {
        private readonly IMeetingApiService _meetingApiService;
        private readonly IPlatformService _platformService;

        private string _meetingId;
        private string _fileId;
        
        public override string Title => GetText("Meeting.SignDocuments.Title");

        public SignDocumentViewModel(IMeetingApiService meetingApiService, IPlatformService platformService)
        {
            _meetingApiService = meetingApiService;
            _platformService = platformService;
            
            SignCommand = ServerCommandWrapperService.GetWithBusyCommand(Sign);
        }
        
        public string FilePath { get; set; }

        public ICommand SignCommand { get; }

        public override void Prepare(ViewModelParameter parameter)
        {
            base.Prepare(parameter);

            var data = parameter.Deserialize<SignDocumentParameter>();

            FilePath = data.FilePath;
            _meetingId = data.MeetingId;
            _fileId = data.FileId;
        }

        private async Task Sign()
        {
            var result = await _meetingApiService.GetSignLink(_meetingId, _fileId);

            // The screen stays open after the alert, so the user can try signing again.
            if (!result.OperationSucceeded)
            {
                await AsyncAlertFromResources(result.ErrorKey);
                return;
            }
            
            // The link is opened first and the screen closes right after, without waiting for any
            // result from the signing step.
            _platformService.OpenUrlLink(result.Result.Deeplink);
            
            await NavigationService.Close(this);
        }
    }
}
