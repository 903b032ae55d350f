using System;
using Android.Content;

namespace VALBETRA.Droid.Listeners
{
    /// <summary>
    /// Answers an alert when the user cancels it (back key or a touch outside).
    /// </summary>
    public class CancelListener : Java.Lang.Object, IDialogInterfaceOnCancelListener
    {
        public Action Answer { get; set; }

        public void OnCancel(IDialogInterface dialog)
        {
            Answer?.Invoke();
        }
    }
}
