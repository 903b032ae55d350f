// Stand-in of the AndroidX libraries (fragment), written for this project: a fragment shown as a dialog on top
// of its activity.
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;

namespace AndroidX.Fragment.App
{
    public partial class DialogFragment : Fragment, IDialogInterfaceOnCancelListener, IDialogInterfaceOnDismissListener
    {
        public const int StyleNormal = 0;
        public const int StyleNoTitle = 1;

        public DialogFragment()
        {
        }

        protected DialogFragment(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public Dialog Dialog { get; private set; }

        public bool Cancelable { get; set; } = true;

        public bool ShowsDialog { get; set; } = true;

        public int Theme { get; private set; }

        /// <summary>
        /// Only the theme is kept; the style, such as StyleNoTitle, is ignored, where AndroidX
        /// applies it to the dialog's window.
        /// </summary>
        public void SetStyle(int style, int theme) => Theme = theme;

        public virtual Dialog OnCreateDialog(Bundle savedInstanceState) => new Dialog(RequireContext(), Theme);

        public virtual void Show(FragmentManager manager, string tag) => manager.BeginTransaction().Add(this, tag).Commit();

        public void ShowNow(FragmentManager manager, string tag) => manager.BeginTransaction().Add(this, tag).CommitNow();

        public virtual void Dismiss()
        {
            Dialog?.Dismiss();
            if (IsAdded) ParentFragmentManager.BeginTransaction().Remove(this).Commit();
        }

        /// <summary>
        /// The same as Dismiss here; AndroidX commits this removal allowing state loss.
        /// </summary>
        public void DismissAllowingStateLoss() => Dismiss();

        public virtual void OnCancel(IDialogInterface dialog)
        {
        }

        public virtual void OnDismiss(IDialogInterface dialog)
        {
            if (IsAdded) ParentFragmentManager.BeginTransaction().Remove(this).Commit();
        }

        public override void OnStart()
        {
            base.OnStart();
            if (Dialog == null && ShowsDialog)
            {
                Dialog = OnCreateDialog(null);
                Dialog.SetCancelable(Cancelable);
                Dialog.SetOnCancelListener(this);
                Dialog.SetOnDismissListener(this);
                if (View != null) Dialog.SetContentView(View);
            }
            if (Dialog != null && !Dialog.IsShowing) Dialog.Show();
        }

        public override void OnDestroyView()
        {
            base.OnDestroyView();
            if (Dialog != null && Dialog.IsShowing) Dialog.Dismiss();
            Dialog = null;
        }
    }

}
