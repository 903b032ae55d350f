using System;
using Android.Content;

namespace VALBETRA.Droid.Listeners
{
    /// <summary>
    /// Answers a dialog with the default answer (false for a confirmation) when the user cancels it.
    /// </summary>
    public class CancelListener<T> : Java.Lang.Object, IDialogInterfaceOnCancelListener
    {
        public Action<T> Answer { get; set; }

        public void OnCancel(IDialogInterface dialog)
        {
            Answer?.Invoke(default);
        }
    }
}
