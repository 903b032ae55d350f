// Replacement of MvvmCross, written for this project: how an activity gets the very view model
// that navigation built for it. The presenter files the view model under a number that travels in the
// activity's intent; the activity takes it when it is created. A view created without a request (started by
// hand, or a tab fragment) gets a new view model of its type from the view model locator.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using Android.Content;
using MvvmCross.ViewModels;

namespace MvvmCross.Platforms.Android.Views
{
    internal static class MvxViewModelRequests
    {
        public const string ExtraKey = "MvxViewModelRequestId";

        private static readonly Dictionary<long, IMvxViewModel> Requests = new Dictionary<long, IMvxViewModel>();
        private static long _lastId;

        public static long Add(IMvxViewModel viewModel)
        {
            var id = Interlocked.Increment(ref _lastId);
            lock (Requests) Requests[id] = viewModel;
            return id;
        }

        /// <summary>The view model the intent asks for, else a new one of the view's type (null for a view without one).</summary>
        public static IMvxViewModel For(Intent intent, Type viewModelType)
        {
            var id = intent?.GetLongExtra(ExtraKey, 0) ?? 0;
            lock (Requests)
            {
                if (id != 0 && Requests.Remove(id, out var requested)) return requested;
            }
            return Load(viewModelType);
        }

        /// <summary>Builds a view model through the locator and starts its Initialize, as navigation would.</summary>
        public static IMvxViewModel Load(Type viewModelType)
        {
            if (viewModelType == null || viewModelType.IsAbstract || viewModelType.IsInterface) return null;
            var locator = Mvx.IoCProvider.TryResolve<IMvxViewModelLocator>(out var registered) ? registered : new MvxDefaultViewModelLocator();
            var viewModel = locator.Load(viewModelType);
            viewModel.Initialize().ContinueWith(
                t => Trace.TraceError($"{viewModelType.Name}.Initialize failed: {t.Exception}"),
                System.Threading.Tasks.TaskContinuationOptions.OnlyOnFaulted);
            return viewModel;
        }
    }
}
