// Stand-in of Mono.Android (the Android host), written for this project: a dialog is a window of views shown
// on top of its activity; the stand-in's ActivityThread keeps the shown ones, and the back key cancels the top one.
using System;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;

namespace Android.App
{
    public partial class Dialog : Java.Lang.Object, IDialogInterface
    {
        private IDialogInterfaceOnShowListener _showListener;
        private IDialogInterfaceOnCancelListener _cancelListener;
        private IDialogInterfaceOnDismissListener _dismissListener;
        private bool _created;

        public Dialog(Context context) : this(context, 0)
        {
        }

        /// <summary>
        /// This stub ignores themeResId, while Android applies that theme to the dialog's window.
        /// </summary>
        public Dialog(Context context, int themeResId)
        {
            Context = context;
            Window = new Window(context);
        }

        protected Dialog(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public Context Context { get; private set; }

        public Window Window { get; private set; }

        public bool IsShowing { get; private set; }

        public bool Cancelable { get; private set; } = true;

        public bool CanceledOnTouchOutside { get; private set; } = true;

        public LayoutInflater LayoutInflater => LayoutInflater.From(Context);

        public event EventHandler ShowEvent;

        public event EventHandler DismissEvent;

        public event EventHandler CancelEvent;

        protected virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        protected virtual void OnStart()
        {
        }

        protected virtual void OnStop()
        {
        }

        public virtual void SetContentView(View view)
        {
            ((ViewGroup)Window.DecorView).RemoveAllViews();
            ((ViewGroup)Window.DecorView).AddView(view);
        }

        public virtual void SetContentView(int layoutResID) => SetContentView(LayoutInflater.Inflate(layoutResID, null));

        public T FindViewById<T>(int id) where T : View => Window.DecorView.FindViewById<T>(id);

        public void SetCancelable(bool flag) => Cancelable = flag;

        public void SetCanceledOnTouchOutside(bool cancel) => CanceledOnTouchOutside = cancel;

        public void SetOnShowListener(IDialogInterfaceOnShowListener listener) => _showListener = listener;

        public void SetOnCancelListener(IDialogInterfaceOnCancelListener listener) => _cancelListener = listener;

        public void SetOnDismissListener(IDialogInterfaceOnDismissListener listener) => _dismissListener = listener;

        public virtual void Show()
        {
            if (IsShowing) return;
            if (!_created)
            {
                _created = true;
                OnCreate(null);
            }
            OnStart();
            IsShowing = true;
            ActivityThread.Show(this);
            Window.DecorView.DispatchAttachedToWindow();
            _showListener?.OnShow(this);
            ShowEvent?.Invoke(this, EventArgs.Empty);
        }

        public virtual void Dismiss()
        {
            if (!IsShowing) return;
            IsShowing = false;
            ActivityThread.Hide(this);
            Window.DecorView.DispatchDetachedFromWindow();
            OnStop();
            _dismissListener?.OnDismiss(this);
            DismissEvent?.Invoke(this, EventArgs.Empty);
        }

        public virtual void Cancel()
        {
            _cancelListener?.OnCancel(this);
            CancelEvent?.Invoke(this, EventArgs.Empty);
            Dismiss();
        }

        public void Hide()
        {
            IsShowing = false;
            ActivityThread.Hide(this);
        }

        public virtual void OnBackPressed()
        {
            if (Cancelable) Cancel();
        }
    }
}

namespace Android.Content
{
    public interface IDialogInterface : IJavaObject
    {
        void Cancel();

        void Dismiss();
    }

    public interface IDialogInterfaceOnShowListener : IJavaObject
    {
        void OnShow(IDialogInterface dialog);
    }

    public interface IDialogInterfaceOnCancelListener : IJavaObject
    {
        void OnCancel(IDialogInterface dialog);
    }

    public interface IDialogInterfaceOnDismissListener : IJavaObject
    {
        void OnDismiss(IDialogInterface dialog);
    }

    public interface IDialogInterfaceOnClickListener : IJavaObject
    {
        void OnClick(IDialogInterface dialog, int which);
    }

    public class DialogClickEventArgs : EventArgs
    {
        public DialogClickEventArgs(int which)
        {
            Which = which;
        }

        public int Which { get; }
    }
}
