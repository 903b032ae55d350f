// Stand-in of the AndroidX libraries (fragment), written for this project: a fragment runs its life cycle as its
// fragment manager moves it (attach, create, create its view into its container, start, resume; and back), and
// the manager follows its host's state.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;

namespace AndroidX.Fragment.App
{
    public enum FragmentState
    {
        Destroyed = -1,
        Initial = 0,
        Created = 1,
        Started = 2,
        Resumed = 3
    }

    public partial class Fragment : Java.Lang.Object
    {
        private FragmentManager _childFragmentManager;

        public Fragment()
        {
        }

        protected Fragment(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public FragmentActivity Activity { get; internal set; }

        public Context Context => Activity;

        public Bundle Arguments { get; set; }

        public View View { get; private set; }

        public string Tag { get; internal set; }

        public int Id { get; internal set; }

        public Fragment ParentFragment { get; internal set; }

        public FragmentManager ParentFragmentManager { get; internal set; }

        public FragmentManager FragmentManager => ParentFragmentManager;

        /// <summary>
        /// Made on first use even when no activity is attached; AndroidX throws when asked for it
        /// before the fragment is attached.
        /// </summary>
        public FragmentManager ChildFragmentManager => _childFragmentManager ??= new FragmentManager(Activity, this);

        public Android.Content.Res.Resources Resources => Activity?.Resources ?? Android.Content.Res.Resources.App;

        public bool IsAdded => Activity != null && State > FragmentState.Initial;

        public bool IsHidden { get; internal set; }

        /// <summary>Whether the fragment is being removed from its activity (from its removal until it is added again).</summary>
        public bool IsRemoving { get; internal set; }

        public bool IsVisible => IsAdded && !IsHidden && View != null && View.IsAttachedToWindow && View.Visibility == ViewStates.Visible;

        public bool IsResumed => State == FragmentState.Resumed;

        /// <summary>
        /// True only after a move down to Destroyed; AndroidX reports a fragment as detached after
        /// a transaction's Detach, which is not the same as destroyed.
        /// </summary>
        public bool IsDetached => State == FragmentState.Destroyed;

        public bool HasOptionsMenu { get; private set; }

        public bool UserVisibleHint { get; set; } = true;

        public bool RetainInstance { get; set; }

        public LayoutInflater LayoutInflater => LayoutInflater.From(Activity);

        internal FragmentState State { get; private set; } = FragmentState.Initial;

        internal int ContainerId { get; set; }

        public FragmentActivity RequireActivity() => Activity ?? throw new Java.Lang.IllegalStateException("Fragment " + this + " not attached to an activity.");

        public Context RequireContext() => RequireActivity();

        public View RequireView() => View ?? throw new Java.Lang.IllegalStateException("Fragment " + this + " did not return a View from onCreateView()");

        public Bundle RequireArguments() => Arguments ?? throw new Java.Lang.IllegalStateException("Fragment " + this + " does not have any arguments.");

        public string GetString(int resId) => Resources.GetString(resId);

        public void SetHasOptionsMenu(bool hasMenu) => HasOptionsMenu = hasMenu;

        public virtual void OnAttach(Context context)
        {
        }

        public virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        public virtual View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) => null;

        public virtual void OnViewCreated(View view, Bundle savedInstanceState)
        {
        }

        public virtual void OnActivityCreated(Bundle savedInstanceState)
        {
        }

        public virtual void OnViewStateRestored(Bundle savedInstanceState)
        {
        }

        public virtual void OnStart()
        {
        }

        public virtual void OnResume()
        {
        }

        public virtual void OnPause()
        {
        }

        public virtual void OnStop()
        {
        }

        public virtual void OnDestroyView()
        {
        }

        public virtual void OnDestroy()
        {
        }

        public virtual void OnDetach()
        {
        }

        public virtual void OnHiddenChanged(bool hidden)
        {
        }

        public virtual void OnSaveInstanceState(Bundle outState)
        {
        }

        public virtual void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
        }

        public virtual bool OnOptionsItemSelected(IMenuItem item) => false;

        public virtual void OnActivityResult(int requestCode, Android.App.Result resultCode, Intent data)
        {
        }

        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, Android.Content.PM.Permission[] grantResults)
        {
        }

        public void StartActivity(Intent intent) => RequireActivity().StartActivity(intent);

        public void StartActivityForResult(Intent intent, int requestCode) => RequireActivity().StartActivityForResult(intent, requestCode);

        /// <summary>Moves the fragment through its life cycle up or down to the given state.</summary>
        internal void MoveToState(FragmentState target, ViewGroup container)
        {
            while (State < target)
            {
                switch (State)
                {
                    case FragmentState.Initial:
                        OnAttach(Activity);
                        Activity.OnAttachFragment(this);
                        // Each life cycle call here gets a null saved state, so nothing saved by
                        // OnSaveInstanceState comes back, unlike AndroidX, which passes the saved
                        // bundle when the fragment is recreated.
                        OnCreate(null);
                        State = FragmentState.Created;
                        CreateView(container);
                        OnActivityCreated(null);
                        OnViewStateRestored(null);
                        _childFragmentManager?.DispatchState(FragmentState.Created);
                        break;
                    case FragmentState.Created:
                        OnStart();
                        State = FragmentState.Started;
                        _childFragmentManager?.DispatchState(FragmentState.Started);
                        break;
                    case FragmentState.Started:
                        OnResume();
                        State = FragmentState.Resumed;
                        _childFragmentManager?.DispatchState(FragmentState.Resumed);
                        break;
                    default:
                        return;
                }
            }
            while (State > target && State > FragmentState.Initial)
            {
                switch (State)
                {
                    case FragmentState.Resumed:
                        _childFragmentManager?.DispatchState(FragmentState.Started);
                        OnPause();
                        State = FragmentState.Started;
                        break;
                    case FragmentState.Started:
                        _childFragmentManager?.DispatchState(FragmentState.Created);
                        OnStop();
                        State = FragmentState.Created;
                        break;
                    case FragmentState.Created:
                        _childFragmentManager?.DispatchState(FragmentState.Destroyed);
                        OnDestroyView();
                        if (View?.Parent is ViewGroup parent) parent.RemoveView(View);
                        View = null;
                        OnDestroy();
                        OnDetach();
                        State = target == FragmentState.Destroyed ? FragmentState.Destroyed : FragmentState.Initial;
                        return;
                }
            }
        }

        private void CreateView(ViewGroup container)
        {
            var view = OnCreateView(LayoutInflater.From(Activity), container, null);
            View = view;
            if (view == null) return;
            if (container != null)
            {
                if (view.Parent is ViewGroup oldParent) oldParent.RemoveView(view);
                container.AddView(view);
                if (IsHidden) view.Visibility = ViewStates.Gone;
            }
            OnViewCreated(view, null);
        }

        /// <summary>
        /// Gives the class name and tag only; AndroidX's text also holds a hash code and the
        /// fragment's id.
        /// </summary>
        public override string ToString() => GetType().Name + (Tag != null ? "{" + Tag + "}" : string.Empty);
    }
}
