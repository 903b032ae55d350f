// Replacement of MvvmCross, written for this project: the launcher activity. Creating it runs the
// setup (as every MvxActivity does); when it first comes to the front it starts the app (IMvxAppStart), unless
// the app was already started, which shows the first screen.
using System;
using System.Diagnostics;
using System.Threading.Tasks;
using Android.Runtime;
using MvvmCross.ViewModels;

namespace MvvmCross.Platforms.Android.Views
{
    public abstract class MvxSplashScreenActivity : MvxActivity
    {
        private bool _resumedOnce;

        protected MvxSplashScreenActivity()
        {
        }

        protected MvxSplashScreenActivity(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        protected override async void OnResume()
        {
            base.OnResume();
            if (_resumedOnce) return;
            _resumedOnce = true;
            try
            {
                await RunAppStartAsync();
            }
            catch (Exception e)
            {
                Trace.TraceError("The app start failed: " + e);
            }
        }

        protected virtual Task RunAppStartAsync()
            => Mvx.IoCProvider.TryResolve(out IMvxAppStart start) && !start.IsStarted ? start.StartAsync() : Task.CompletedTask;
    }
}
