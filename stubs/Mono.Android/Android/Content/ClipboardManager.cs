// Stand-in of Mono.Android (the Android host), written for this project: the device's clipboard, in memory.
namespace Android.Content
{
    public partial class ClipboardManager : Java.Lang.Object
    {
        internal static ClipboardManager Instance { get; } = new ClipboardManager();

        /// <summary>
        /// A null clip is kept here and empties the clipboard, unlike Android, whose setter throws
        /// on null.
        /// </summary>
        public ClipData PrimaryClip { get; set; }

        public bool HasPrimaryClip => PrimaryClip != null;

        public string Text
        {
            get => PrimaryClip?.Text;
            set => PrimaryClip = ClipData.NewPlainText(null, value);
        }
    }

    public partial class ClipData : Java.Lang.Object
    {
        private ClipData(string label, string text)
        {
            Label = label;
            Text = text;
        }

        public string Label { get; }

        public string Text { get; }

        public static ClipData NewPlainText(string label, string text) => new ClipData(label, text);
    }
}
