// Replacement of MvvmCross, written for this project: shows the view models that navigation
// builds. The view of a view model is the class of the app's view assemblies that shows its type
// (MvxActivity<T>, MvxFragment<T>, any IMvxView<T>, through the app's own base classes). An activity is started
// with an intent that carries the view model's request number; a fragment gets its view model and is put into
// the container of the top activity when that one shows its host view model (else an activity of the host view
// model is started first); a dialog fragment without a fragment presentation is shown over the top activity.
// Close finishes the activity or removes (dismisses) the fragment of the view model.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using AndroidX.Fragment.App;
using MvvmCross.Base;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using MvvmCross.Platforms.Android.Views;
using MvvmCross.Presenters;
using MvvmCross.ViewModels;
using MvvmCross.Views;

namespace MvvmCross.Platforms.Android.Presenters
{
    public class MvxAndroidViewPresenter : Java.Lang.Object, IMvxViewPresenter, Application.IActivityLifecycleCallbacks
    {
        private readonly List<Assembly> _viewAssemblies;
        private readonly List<Activity> _activities = new List<Activity>();
        private readonly List<(MvxFragmentPresentationAttribute Attribute, Fragment Fragment)> _pendingFragments = new List<(MvxFragmentPresentationAttribute, Fragment)>();
        private Dictionary<Type, Type> _viewsByViewModel;

        public MvxAndroidViewPresenter(IEnumerable<Assembly> androidViewAssemblies)
        {
            _viewAssemblies = androidViewAssemblies.Distinct().ToList();
            ((Application)Application.Context).RegisterActivityLifecycleCallbacks(this);
        }

        public Task<bool> Show(IMvxViewModel viewModel, IMvxBundle presentationBundle) => OnMainThread(() => ShowNow(viewModel));

        public Task<bool> Close(IMvxViewModel viewModel) => OnMainThread(() => CloseNow(viewModel));

        /// <summary>The view class that shows a view model of this type.</summary>
        private Type ViewTypeFor(Type viewModelType)
        {
            _viewsByViewModel ??= BuildViewLookup();
            return _viewsByViewModel.TryGetValue(viewModelType, out var exact)
                ? exact
                : _viewsByViewModel.Where(p => p.Key.IsAssignableFrom(viewModelType)).OrderByDescending(p => Depth(p.Key)).Select(p => p.Value).FirstOrDefault();
        }

        private bool ShowNow(IMvxViewModel viewModel)
        {
            var viewType = ViewTypeFor(viewModel.GetType()) ?? throw new InvalidOperationException("No view shows " + viewModel.GetType().FullName);
            if (typeof(Activity).IsAssignableFrom(viewType))
            {
                StartActivity(viewType, viewModel);
                return true;
            }
            // The fragment is built with its parameterless constructor and given its view model
            // directly, whereas MvvmCross passes the view model request to the fragment in its
            // arguments bundle.
            var fragment = (Fragment)Activator.CreateInstance(viewType);
            ((IMvxView)fragment).ViewModel = viewModel;
            var attribute = viewType.GetCustomAttribute<MvxFragmentPresentationAttribute>();
            if (attribute == null && fragment is DialogFragment dialog)
            {
                var top = TopActivity as FragmentActivity ?? throw new InvalidOperationException("No activity to show " + viewType.Name + " over");
                dialog.Show(top.SupportFragmentManager, viewType.Name);
                return true;
            }
            attribute ??= new MvxFragmentPresentationAttribute();
            if (TopActivity is FragmentActivity host && IsHost(host, attribute.ActivityHostViewModelType))
            {
                AddFragment(host, fragment, attribute);
                return true;
            }
            if (attribute.ActivityHostViewModelType == null) throw new InvalidOperationException("No activity to host " + viewType.Name);
            _pendingFragments.Add((attribute, fragment));
            return ShowNow(MvxViewModelRequests.Load(attribute.ActivityHostViewModelType));
        }

        private bool CloseNow(IMvxViewModel viewModel)
        {
            var activity = _activities.LastOrDefault(a => !a.IsFinishing && (a as IMvxView)?.ViewModel == viewModel);
            if (activity != null)
            {
                activity.Finish();
                return true;
            }
            foreach (var host in _activities.OfType<FragmentActivity>().Reverse())
            {
                var manager = host.SupportFragmentManager;
                var fragment = manager.Fragments.LastOrDefault(f => (f as IMvxView)?.ViewModel == viewModel);
                if (fragment is DialogFragment dialog)
                {
                    dialog.Dismiss();
                    return true;
                }
                if (fragment == null) continue;
                if (fragment.GetType().GetCustomAttribute<MvxFragmentPresentationAttribute>()?.AddToBackStack == true && manager.BackStackEntryCount > 0) manager.PopBackStack();
                else manager.BeginTransaction().Remove(fragment).Commit();
                return true;
            }
            return _pendingFragments.RemoveAll(p => (p.Fragment as IMvxView)?.ViewModel == viewModel) > 0;
        }

        private void StartActivity(Type viewType, IMvxViewModel viewModel)
        {
            var intent = new Intent(Application.Context, viewType);
            intent.PutExtra(MvxViewModelRequests.ExtraKey, MvxViewModelRequests.Add(viewModel));
            var from = TopActivity;
            if (from == null) intent.AddFlags(ActivityFlags.NewTask);
            (from ?? Application.Context).StartActivity(intent);
        }

        private static void AddFragment(FragmentActivity host, Fragment fragment, MvxFragmentPresentationAttribute attribute)
        {
            var tag = fragment.GetType().Name;
            var transaction = host.SupportFragmentManager.BeginTransaction().Replace(attribute.FragmentContentId, fragment, tag);
            if (attribute.AddToBackStack) transaction.AddToBackStack(tag);
            transaction.Commit();
        }

        private Activity TopActivity =>
            (Mvx.IoCProvider.TryResolve<IMvxAndroidCurrentTopActivity>(out var top) ? top.Activity : null)
            ?? _activities.LastOrDefault(a => !a.IsFinishing);

        private static bool IsHost(Activity activity, Type hostViewModelType) =>
            !activity.IsFinishing && activity is FragmentActivity
            && (hostViewModelType == null || hostViewModelType.IsInstanceOfType((activity as IMvxView)?.ViewModel));

        private Dictionary<Type, Type> BuildViewLookup()
        {
            var views = new Dictionary<Type, Type>();
            foreach (var type in _viewAssemblies.SelectMany(a => a.GetTypes()).Where(t => t.IsClass && !t.IsAbstract && !t.ContainsGenericParameters))
            {
                var shown = type.GetInterfaces().Where(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IMvxView<>)).Select(i => i.GetGenericArguments()[0]);
                foreach (var viewModelType in shown) views.TryAdd(viewModelType, type);
            }
            return views;
        }

        private static int Depth(Type type)
        {
            var depth = 0;
            for (var current = type; current != null; current = current.BaseType) depth++;
            return depth;
        }

        private static async Task<bool> OnMainThread(Func<bool> action)
        {
            var result = false;
            await MvxInlineMainThreadDispatcher.Current.ExecuteOnMainThreadAsync(() => result = action(), false);
            return result;
        }

        public void OnActivityCreated(Activity activity, Bundle savedInstanceState) => _activities.Add(activity);

        /// <summary>A host activity that was started for a fragment gets it as soon as it runs.</summary>
        public void OnActivityStarted(Activity activity)
        {
            foreach (var pending in _pendingFragments.Where(p => IsHost(activity, p.Attribute.ActivityHostViewModelType)).ToList())
            {
                _pendingFragments.Remove(pending);
                AddFragment((FragmentActivity)activity, pending.Fragment, pending.Attribute);
            }
        }

        public void OnActivityDestroyed(Activity activity) => _activities.Remove(activity);

        public void OnActivityResumed(Activity activity)
        {
        }

        public void OnActivityPaused(Activity activity)
        {
        }

        public void OnActivityStopped(Activity activity)
        {
        }

        public void OnActivitySaveInstanceState(Activity activity, Bundle outState)
        {
        }
    }
}
