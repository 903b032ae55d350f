// Replacement of MvvmCross, written for this project: the base of the app's [Application] class;
// it names the app's setup class, which the launcher activity then runs.
using System;
using Android.App;
using Android.Runtime;
using MvvmCross.ViewModels;

namespace MvvmCross.Platforms.Android.Core
{
    public abstract class MvxAndroidApplication<TMvxAndroidSetup, TApplication> : Application
        where TMvxAndroidSetup : MvxAndroidSetup<TApplication>, new()
        where TApplication : class, IMvxApplication, new()
    {
        protected MvxAndroidApplication()
        {
            MvxAndroidSetup.RegisterSetupType<TMvxAndroidSetup>();
        }

        protected MvxAndroidApplication(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
            MvxAndroidSetup.RegisterSetupType<TMvxAndroidSetup>();
        }
    }
}
