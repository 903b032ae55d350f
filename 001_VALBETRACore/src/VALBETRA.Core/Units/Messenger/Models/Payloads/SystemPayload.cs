/*
 * Holds a system event in a conversation, such as a settings change or an added member, as its raw
 * payload. It builds the readable text only when SetContact supplies the acting user and whether
 * that user is the current one. The actual parsing is done by GetSystemMessageData.
 */
using VALBETRA.Core.Resources;
using VALBETRA.Core.Units.Messenger.Enums;
using VALBETRA.Core.Units.Messenger.Extensions;
using VALBETRA.Core.Units.Users.Models.POCO;
using MvvmCross;
using MvvmCross.ViewModels;
using Newtonsoft.Json;

namespace VALBETRA.Core.Units.Messenger.Models.Payloads
{
    public class SystemPayload : IPayload
    {
        private UserPOCO _user;

        private string _payload;

        private bool _isMine;

        public string Name => nameof(SystemPayload);

        public bool SettingsChanged { get; private set; }

        public bool MemberAdded { get; private set; }

        public string FullMessage { get; private set; }

        public string RawPayload => _payload;

        public SystemPayload(string payload)
        {
            _payload = payload;
        }

        /// <summary>
        /// Must be called before FullMessage, SettingsChanged or MemberAdded have values; the
        /// constructor only stores the raw payload.
        /// </summary>
        public void SetContact(UserPOCO user, bool isMine)
        {
            _user = user;
            _isMine = isMine;
            GenerateMessage();
        }

        private void GenerateMessage()
        {
            var data = _payload.GetSystemMessageData(_isMine);

            // An unparsable payload leaves every earlier value untouched.
            if (data == null) return;

            SettingsChanged = data.SettingsChanged;
            MemberAdded = data.Added;
            // The current user's own actions get the translated "YouString" prefix even when a
            // user is supplied. Other actions use the user's first and last name, or the bare text
            // when no user is known.
            if (_isMine)
                FullMessage = Translator.GetText("YouString") + " " + data.FullMessageText;
            else if (_user == null)
                FullMessage = data.FullMessageText;
            else
                FullMessage = $"{_user.FirstName} {_user.LastName} {data.FullMessageText}";
        }

        public string GetTextString() => FullMessage;

        public void Update(string payload)
        {

        }
    }
}
