/*
 * Message payload for plain text. It keeps a trimmed copy of the text and raises a change
 * notification whenever the text is replaced.
 */
using Extend;
using MvvmCross.ViewModels;
using System;

namespace VALBETRA.Core.Units.Messenger.Models.Payloads
{
    public class TextPayload : MvxNotifyPropertyChanged, IPayload
    {
        private string _text;

        public string Name => nameof(TextPayload);

        public string Text
        {
            get => _text;
            set => SetProperty(ref _text, value);
        }

        /// <summary>
        /// Returns the trimmed text, so leading and trailing whitespace from the original payload
        /// is lost.
        /// </summary>
        public string RawPayload => Text;

        public TextPayload()
        {
        }

        public TextPayload(string payload)
        {
            // A null payload stays null instead of becoming an empty string.
            Text = payload?.Trim();
        }

        public string GetTextString() => Text;

        public void Update(string payload)
        {
            Text = payload?.Trim();
        }
    }
}
