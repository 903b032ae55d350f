// Stand-in of Mono.Android (the Android host), written for this project: an activity runs its life cycle as
// the stand-in's ActivityThread drives it (create, start, resume; pause, stop, destroy), holds its window's
// view tree, its options menu and its result.
using System;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

namespace Android.App
{
    public partial class Activity : ContextThemeWrapper
    {
        private Window _window;
        private LayoutInflater _layoutInflater;

        public Activity()
        {
        }

        protected Activity(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public Intent Intent { get; set; }

        public Application Application => Application.Current;

        public virtual Window Window => _window ??= new Window(this);

        public IWindowManager WindowManager => ActivityThread.WindowManagerOf(this);

        public virtual LayoutInflater LayoutInflater => _layoutInflater ??= LayoutInflater.From(this);

        public virtual MenuInflater MenuInflater => new MenuInflater(this);

        public View CurrentFocus => Window.DecorView.FindFocus();

        public bool IsFinishing { get; internal set; }

        public bool IsDestroyed { get; internal set; }

        public string Title { get; set; }

        public Java.Lang.ICharSequence TitleFormatted { get; set; }

        /// <summary>The options menu, once the activity made it (OnCreateOptionsMenu after its first resume).</summary>
        public IMenu OptionsMenu { get; internal set; }

        /// <summary>The options menu is made: an activity with an app bar shows the items' action views in it.</summary>
        internal virtual void OnOptionsMenuShown(IMenu menu)
        {
        }

        internal Activity Caller { get; set; }

        internal int RequestCode { get; set; } = -1;

        internal Result ResultCode { get; private set; } = Result.Canceled;

        internal Intent ResultData { get; private set; }

        internal bool IsResumed { get; set; }

        protected virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        protected virtual void OnPostCreate(Bundle savedInstanceState)
        {
        }

        protected virtual void OnStart()
        {
        }

        protected virtual void OnRestart()
        {
        }

        protected virtual void OnResume()
        {
        }

        protected virtual void OnPostResume()
        {
        }

        protected virtual void OnPause()
        {
        }

        protected virtual void OnStop()
        {
        }

        protected virtual void OnDestroy()
        {
        }

        protected virtual void OnNewIntent(Intent intent)
        {
        }

        protected virtual void OnSaveInstanceState(Bundle outState)
        {
        }

        protected virtual void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
        }

        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, Android.Content.PM.Permission[] grantResults)
        {
        }

        public virtual void OnBackPressed() => Finish();

        public virtual bool OnCreateOptionsMenu(IMenu menu) => true;

        public virtual bool OnPrepareOptionsMenu(IMenu menu) => true;

        public virtual bool OnOptionsItemSelected(IMenuItem item) => false;

        /// <summary>
        /// In this stub the options menu is made again at once, through OnCreateOptionsMenu and
        /// OnPrepareOptionsMenu, whereas Android only marks it invalid and remakes it later.
        /// </summary>
        public virtual void InvalidateOptionsMenu() => ActivityThread.CreateOptionsMenu(this);

        public virtual void OnWindowFocusChanged(bool hasFocus)
        {
        }

        public virtual void OnConfigurationChanged(Android.Content.Res.Configuration newConfig)
        {
        }

        public virtual bool DispatchTouchEvent(MotionEvent ev) => Window.DecorView.DispatchTouchEvent(ev);

        public virtual void SetContentView(int layoutResID)
        {
            Window.ContentParent.RemoveAllViews();
            LayoutInflater.Inflate(layoutResID, Window.ContentParent, true);
        }

        public virtual void SetContentView(View view)
        {
            Window.ContentParent.RemoveAllViews();
            Window.ContentParent.AddView(view, new ViewGroup.LayoutParams(-1, -1));
        }

        public virtual void AddContentView(View view, ViewGroup.LayoutParams @params) => Window.ContentParent.AddView(view, @params);

        public T FindViewById<T>(int id) where T : View => Window.DecorView.FindViewById<T>(id);

        public View FindViewById(int id) => Window.DecorView.FindViewById(id);

        public virtual void Finish() => ActivityThread.Finish(this);

        public void FinishAffinity() => ActivityThread.FinishAll(this);

        public void SetResult(Result resultCode) => SetResult(resultCode, null);

        public void SetResult(Result resultCode, Intent data)
        {
            ResultCode = resultCode;
            ResultData = data;
        }

        public virtual void StartActivityForResult(Intent intent, int requestCode) => ActivityThread.StartActivity(this, intent, requestCode, null);

        public void StartActivityForResult(Type activityType, int requestCode) => StartActivityForResult(new Intent(this, activityType), requestCode);

        public void RunOnUiThread(Action action)
        {
            if (Looper.MainLooper.IsCurrentThread) action();
            else new Handler(Looper.MainLooper).Post(action);
        }

        public void RequestPermissions(string[] permissions, int requestCode) => ActivityThread.RequestPermissions(this, permissions, requestCode);

        /// <summary>
        /// This stub ignores both animation ids, while Android plays them as the transition for the
        /// start or finish just requested.
        /// </summary>
        public void OverridePendingTransition(int enterAnim, int exitAnim)
        {
        }

        /// <summary>
        /// In this stub the task is never moved and the call always returns true, whereas Android
        /// moves the task behind others and returns false when nonRoot is false and this activity
        /// is not the task's root.
        /// </summary>
        public bool MoveTaskToBack(bool nonRoot) => true;

        internal void PerformCreate(Bundle bundle)
        {
            OnCreate(bundle);
            Application.Current.Dispatch(c => c.OnActivityCreated(this, bundle));
            if (!IsFinishing) OnPostCreate(bundle);
        }

        internal void PerformStart()
        {
            OnStart();
            Application.Current.Dispatch(c => c.OnActivityStarted(this));
        }

        internal void PerformRestart() => OnRestart();

        internal void PerformResume()
        {
            OnResume();
            IsResumed = true;
            Application.Current.Dispatch(c => c.OnActivityResumed(this));
            OnPostResume();
            Window.DecorView.DispatchAttachedToWindow();
        }

        internal void PerformPause()
        {
            IsResumed = false;
            OnPause();
            Application.Current.Dispatch(c => c.OnActivityPaused(this));
        }

        internal void PerformStop()
        {
            OnStop();
            Application.Current.Dispatch(c => c.OnActivityStopped(this));
        }

        internal void PerformDestroy()
        {
            Window.DecorView.DispatchDetachedFromWindow();
            OnDestroy();
            IsDestroyed = true;
            Application.Current.Dispatch(c => c.OnActivityDestroyed(this));
        }

        internal void PerformNewIntent(Intent intent) => OnNewIntent(intent);

        internal void PerformActivityResult(int requestCode, Result resultCode, Intent data) => OnActivityResult(requestCode, resultCode, data);
    }
}
