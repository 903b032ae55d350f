// Stand-in of the AndroidX libraries (activity, fragment, appcompat), written for this project: the activity
// classes that host fragments; they pass their life cycle on to their fragments and pop the fragment back stack
// on the back key.
using System;
using Android.App;
using Android.OS;
using Android.Runtime;
using AndroidX.Fragment.App;

namespace AndroidX.Activity
{
    public partial class ComponentActivity : Android.App.Activity
    {
        public ComponentActivity()
        {
        }

        protected ComponentActivity(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }
    }
}

namespace AndroidX.Fragment.App
{
    public partial class FragmentActivity : AndroidX.Activity.ComponentActivity
    {
        private FragmentManager _fragments;

        public FragmentActivity()
        {
        }

        protected FragmentActivity(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public FragmentManager SupportFragmentManager => _fragments ??= new FragmentManager(this, null);

        protected override void OnStart()
        {
            base.OnStart();
            SupportFragmentManager.DispatchState(FragmentState.Started);
        }

        protected override void OnResume()
        {
            base.OnResume();
        }

        protected override void OnPostResume()
        {
            base.OnPostResume();
            SupportFragmentManager.DispatchState(FragmentState.Resumed);
        }

        protected override void OnPause()
        {
            SupportFragmentManager.DispatchState(FragmentState.Started);
            base.OnPause();
        }

        protected override void OnStop()
        {
            SupportFragmentManager.DispatchState(FragmentState.Created);
            base.OnStop();
        }

        protected override void OnDestroy()
        {
            SupportFragmentManager.DispatchState(FragmentState.Destroyed);
            base.OnDestroy();
        }

        public override void OnBackPressed()
        {
            if (SupportFragmentManager.PopBackStackImmediate()) return;
            base.OnBackPressed();
        }

        protected override void OnActivityResult(int requestCode, Result resultCode, Android.Content.Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            // Every added fragment receives every result here, unlike AndroidX, which delivers a
            // result only to the fragment that made the request.
            foreach (var fragment in SupportFragmentManager.Fragments) fragment.OnActivityResult(requestCode, resultCode, data);
        }

        /// <summary>
        /// Nothing in this stub calls this hook, unlike AndroidX, which calls it as a fragment
        /// attaches to the activity.
        /// </summary>
        public virtual void OnAttachFragment(Fragment fragment)
        {
        }
    }
}
