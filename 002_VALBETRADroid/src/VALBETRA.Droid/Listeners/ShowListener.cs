/*
 * Recolours the positive, negative and neutral buttons of an AppCompat alert with the app's
 * primary colour once the alert is shown.
 */
using Android.App;
using Android.Content;
using AlertDialog = AndroidX.AppCompat.App.AlertDialog;

namespace VALBETRA.Droid.Listeners
{
    /// <summary>
    /// Gives an alert's buttons the app's primary colour when it is shown.
    /// </summary>
    public class ShowListener : Java.Lang.Object, IDialogInterfaceOnShowListener
    {
        private readonly AlertDialog _dialog;

        public ShowListener(AlertDialog dialog)
        {
            _dialog = dialog;
        }

        /// <summary>
        /// GetButton gives null before the alert's views are built, hence this show hook and the
        /// null checks below.
        /// </summary>
        public void OnShow(IDialogInterface dialog)
        {
            var color = Application.Context.Resources.GetColor(Resource.Color.colorPrimary);
            _dialog.GetButton(AlertDialog.ButtonPositive)?.SetTextColor(color);
            _dialog.GetButton(AlertDialog.ButtonNegative)?.SetTextColor(color);
            _dialog.GetButton(AlertDialog.ButtonNeutral)?.SetTextColor(color);
        }
    }
}
