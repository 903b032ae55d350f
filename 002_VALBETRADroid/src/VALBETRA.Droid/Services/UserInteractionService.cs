/*
 * Shows toasts and modal dialogs (confirm, three-button confirm, alert, text input, list
 * selection) over whichever activity is current. Every method posts its work to
 * Application.SynchronizationContext, so callers on any thread return at once and the UI is built
 * on the main thread. A dialog is skipped silently when there is no current activity or it is
 * finishing. Callback versions report the user's choice, and the Async versions wrap them with a
 * TaskCompletionSource whose task stays incomplete if the dialog was skipped.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;
using VALBETRA.Core.Common.Enums.UserInteraction;
using Microsoft.Extensions.Logging;
using MvvmCross;
using VALBETRA.Core.PlatformAbstractions;
using VALBETRA.Core.Common.Models.UserInteraction;
using VALBETRA.Droid.Listeners;
using Plugin.CurrentActivity;

namespace VALBETRA.Droid.Services
{
    public class UserInteractionService : IUserInteractionService
    {
        /// <summary>
        /// One listener per dialog kind is shared by every call. Confirm and Alert overwrite its
        /// Answer before building each dialog, so it holds the callback of the most recent dialog.
        /// </summary>
        private readonly CancelListener<bool> _cancelListenerForConfirm;
        private readonly CancelListener _cancelListenerForAlert;
        /// <summary>
        /// Read on each access, so it gives the activity on top at the moment the posted work runs.
        /// </summary>
        protected Android.App.Activity CurrentActivity => CrossCurrentActivity.Current.Activity;
        
        public UserInteractionService()
        {
            _cancelListenerForConfirm = new CancelListener<bool>();
            _cancelListenerForAlert = new CancelListener();
        }

        public void ShowToast(string message)
        {
            // Posting lets ShowToast be called from background threads; the short toast uses the
            // application context and needs no activity.
            Android.App.Application.SynchronizationContext.Post(ignored =>
            {
                Toast.MakeText(Android.App.Application.Context, message, ToastLength.Short)?.Show();
            }, null);

        }

        public void Confirm(string message, Action okClicked, string title = null, string okButton = "OK", string cancelButton = "Cancel", bool cancellable = true)
        {
            // okClicked runs only when the answer is true.
            Confirm(message, confirmed => { if (confirmed) { okClicked(); }; }, title, okButton, cancelButton, cancellable);
        }

        /// <summary>
        /// cancellable controls whether the dialog can be dismissed without a button. Such a cancel
        /// goes to the shared listener, not to the button handlers.
        /// </summary>
        public void Confirm(string message, Action<bool> answer, string title = null, string okButton = "OK", string cancelButton = "Cancel", bool cancellable = true)
        {
            Android.App.Application.SynchronizationContext.Post(ignored =>
            {
                // Checked inside the posted work rather than at call time, because the activity
                // may change or finish before the work runs.
                if (CurrentActivity == null || (CurrentActivity != null && CurrentActivity.IsFinishing))
                    return;
                _cancelListenerForConfirm.Answer = answer;
                var dialog = new AlertDialog.Builder(CurrentActivity)
                .SetMessage(message)
                .SetTitle(title)
                .SetPositiveButton(okButton, (c, e) => { answer?.Invoke(true); })
                .SetNegativeButton(cancelButton, (c, e) => { answer?.Invoke(false); })
                .SetCancelable(cancellable)
                .SetOnCancelListener(_cancelListenerForConfirm)
                .Create();
                dialog.SetOnShowListener(new ShowListener(dialog));
                dialog.Show();
            }, null);
        }

        public Task<bool> ConfirmAsync(string message, string title = "", string okButton = "OK", string cancelButton = "Cancel", bool cancellable = true)
        {
            var tcs = new TaskCompletionSource<bool>();
            // tcs.SetResult completes the task with the button's answer; SetResult throws if
            // called a second time on the same task.
            Confirm(message, tcs.SetResult, title, okButton, cancelButton, cancellable);
            return tcs.Task;
        }

        public void ConfirmThreeButtons(string message,
           Action<ConfirmThreeButtonsResponse> answer,
           string title = null,
           string positive = "Yes",
           string negative = "No",
           string neutral = "Maybe")
        {
            Android.App.Application.SynchronizationContext.Post(ignored =>
            {
                if (CurrentActivity == null || (CurrentActivity != null && CurrentActivity.IsFinishing)) { return; }
                var dialog = new AlertDialog.Builder(CurrentActivity)
                .SetMessage(message)
                .SetTitle(title)
                .SetPositiveButton(positive, (c, e) => { answer?.Invoke(ConfirmThreeButtonsResponse.Positive); })
                .SetNegativeButton(negative, (c, e) => { answer?.Invoke(ConfirmThreeButtonsResponse.Negative); })
                .SetNeutralButton(neutral, (c, e) => { answer?.Invoke(ConfirmThreeButtonsResponse.Neutral); })
                .Create();
                // Cancelling the dialog is reported as Negative.
                dialog.CancelEvent += (c, e) => { answer?.Invoke(ConfirmThreeButtonsResponse.Negative); };
                dialog.SetOnShowListener(new ShowListener(dialog));
                dialog.Show();
            }, null);
        }
        
        public Task<ConfirmThreeButtonsResponse> ConfirmThreeButtonsAsync(string message, string title = null, string positive = "Yes", string negative = "No", string neutral = "Maybe")
        {
            var tcs = new TaskCompletionSource<ConfirmThreeButtonsResponse>();
            ConfirmThreeButtons(message, tcs.SetResult, title, positive, negative, neutral);
            return tcs.Task;
        }
        
        public void Alert(string message, Action done = null, string title = "", string okButton = "OK")
        {
            Android.App.Application.SynchronizationContext.Post(ignored =>
            {
                if (CurrentActivity == null || (CurrentActivity != null && CurrentActivity.IsFinishing))
                    return;
                _cancelListenerForAlert.Answer = done;

                // Alert has only a positive button; done runs when it is tapped.
                var dialog = new AlertDialog.Builder(CurrentActivity)
                .SetMessage(message).SetTitle(title)
                .SetPositiveButton(okButton, (c, e) => { done?.Invoke(); })
                .SetOnCancelListener(_cancelListenerForAlert)
                .Create();
                dialog.SetOnShowListener(new ShowListener(dialog));
                dialog.Show();
            }, null);
        }

        public Task AlertAsync(string message, string title = "", string okButton = "OK")
        {
            var tcs = new TaskCompletionSource<object>();
            // The task completes when OK is tapped. Whether a cancel completes it depends on
            // CancelListener, which receives the same done callback.
            Alert(message, () => tcs.SetResult(null), title, okButton);
            return tcs.Task;
        }

        public void Input(string message, Action<string> okClicked, string placeholder = null, string title = null, string okButton = "OK", string cancelButton = "Cancel", string initialText = null)
        {
            // okClicked receives the text only when OK is tapped.
            Input(message, (ok, text) => { if (ok) { okClicked(text); }; }, placeholder, title, okButton, cancelButton, initialText);
        }

        public void Input(string message, Action<bool, string> answer, string hint = null, string title = null, 
            string okButton = "OK", string cancelButton = "Cancel", string initialText = null)
        {
            Android.App.Application.SynchronizationContext.Post(ignored =>
            {
                if (CurrentActivity == null || (CurrentActivity != null && CurrentActivity.IsFinishing))
                    return;
                // The dialog body is the InputDialog layout, whose EditText with id input starts
                // with the hint and initial text.
                var layout = (LayoutInflater)CurrentActivity.GetSystemService(Context.LayoutInflaterService);
                var dialogContent = layout.Inflate(Resource.Layout.InputDialog, null);
                var input = dialogContent.FindViewById<EditText>(Resource.Id.input);
                input.Hint = hint;
                input.Text = initialText;
                // The ?. chain turns a null builder result into a null dialog, which the later ?.
                // calls then skip.
                var dialog = new AlertDialog.Builder(CurrentActivity)
                .SetMessage(message)?.SetTitle(title)?.SetView(dialogContent)
                .SetPositiveButton(okButton, (c, e) => { answer?.Invoke(true, input.Text); })
                .SetNegativeButton(cancelButton, (c, e) => { answer?.Invoke(false, input.Text); })
                .Create();
                // Touching outside does not cancel, but Back still does and reports false along
                // with whatever text was typed.
                dialog?.SetCanceledOnTouchOutside(false);
                if (dialog != null) dialog.CancelEvent += (c, e) => { answer?.Invoke(false, input.Text); };
                dialog?.SetOnShowListener(new ShowListener(dialog));
                dialog?.Show();
            }, null);
        }

        public Task<InputResponse> InputAsync(string message, string placeholder = null, string title = null, string okButton = "OK", string cancelButton = "Cancel", string initialText = null)
        {
            var tcs = new TaskCompletionSource<InputResponse>();
            // Ok and Text are packed into one InputResponse, so the typed text is kept even when
            // the user cancels.
            Input(message, (ok, text) => { tcs.SetResult(new InputResponse { Ok = ok, Text = text }); }, placeholder, title, okButton, cancelButton, initialText);
            return tcs.Task;
        }

        public int DpToPixel(Context context, float dp)
        {
            // Scales by dpi/160 and truncates: 24 dp at 480 dpi gives 72 px, and 10 dp at 420 dpi
            // gives 26.25, returned as 26.
            return (int)(dp * ((int)context.Resources.DisplayMetrics.DensityDpi / 160f));
        }

        public void Selector(List<SelectorItem> items, Action<SelectorItem> selector, string title = null, string cancelButton = "Cancel", string message = null)
        {
            Android.App.Application.SynchronizationContext.Post(ignored =>
            {
                if (CurrentActivity == null || (CurrentActivity != null && CurrentActivity.IsFinishing))
                    return;
                // An empty message is treated like no message.
                if (message == string.Empty)
                    message = null;
                // The cancel button only dismisses the dialog; selector is not called.
                var dialog = new AlertDialog.Builder(CurrentActivity)
                .SetTitle(title)
                .SetMessage(message)
                .SetItems(items.Select(x => x.Text).ToArray(), (s, e) =>
                {
                    // Items are shown by their Text in list order, so the tapped index e.Which
                    // maps back to the same SelectorItem.
                    selector?.Invoke(items.ElementAt(e.Which));
                })
                .SetNegativeButton(cancelButton, (s, e) => { })
                .Create();
                dialog.SetOnShowListener(new ShowListener(dialog));
                dialog.Show();
            }, null);
        }

        public void Selector(List<SelectorItem> items, Action<SelectorItem> selector, SelectorItem cancel, string title = null, string cancelButton = "Cancel")
        {
            Android.App.Application.SynchronizationContext.Post(ignored =>
            {
                if (CurrentActivity == null || (CurrentActivity != null && CurrentActivity.IsFinishing))
                    return;
                // Same as the other overload, but without a message.
                var dialog = new AlertDialog.Builder(CurrentActivity)
                .SetTitle(title)
                .SetItems(items.Select(x => x.Text).ToArray(), (s, e) =>
                {
                    selector?.Invoke(items.ElementAt(e.Which));
                })
                .SetNegativeButton(cancelButton, (s, e) => { })
                .Create();
                dialog.SetOnShowListener(new ShowListener(dialog));
                dialog.Show();
            }, null);
        }
    }
}
