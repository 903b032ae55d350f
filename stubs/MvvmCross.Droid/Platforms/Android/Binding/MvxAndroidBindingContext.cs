// Replacement of MvvmCross, written for this project: a binding context that also inflates
// layouts, applying each view's local:MvxBind to itself (BindingInflate).
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Views;
using MvvmCross.Binding.BindingContext;

namespace MvvmCross.Platforms.Android.Binding.BindingContext
{
    public interface IMvxLayoutInflaterHolder
    {
        LayoutInflater LayoutInflater { get; }
    }

    public interface IMvxAndroidBindingContext : IMvxBindingContext
    {
        IMvxLayoutInflaterHolder LayoutInflaterHolder { get; set; }

        View BindingInflate(int resourceId, ViewGroup viewGroup);

        View BindingInflate(int resourceId, ViewGroup viewGroup, bool attachToParent);
    }

    public class MvxSimpleLayoutInflaterHolder : IMvxLayoutInflaterHolder
    {
        public MvxSimpleLayoutInflaterHolder(LayoutInflater layoutInflater)
        {
            LayoutInflater = layoutInflater;
        }

        public LayoutInflater LayoutInflater { get; }
    }

    public class MvxAndroidBindingContext : MvxBindingContext, IMvxAndroidBindingContext
    {
        private readonly Context _droidContext;

        public MvxAndroidBindingContext(Context droidContext, IMvxLayoutInflaterHolder layoutInflaterHolder, object source = null)
            : base(source)
        {
            _droidContext = droidContext;
            LayoutInflaterHolder = layoutInflaterHolder;
        }

        public IMvxLayoutInflaterHolder LayoutInflaterHolder { get; set; }

        public View BindingInflate(int resourceId, ViewGroup viewGroup) => BindingInflate(resourceId, viewGroup, viewGroup != null);

        public View BindingInflate(int resourceId, ViewGroup viewGroup, bool attachToParent)
        {
            var inflater = LayoutInflaterHolder?.LayoutInflater;
            var context = inflater?.Context ?? _droidContext ?? viewGroup?.Context;
            using (MvxAndroidBindingContextHelpers.Inflating(this))
            {
                return new MvxBindingLayoutInflater(context, this).Inflate(resourceId, viewGroup, attachToParent);
            }
        }
    }

    /// <summary>The binding context whose layout is being inflated: adapters built by the views of that layout use it.</summary>
    internal static class MvxAndroidBindingContextHelpers
    {
        [ThreadStatic]
        private static Stack<IMvxAndroidBindingContext> _inflating;

        public static IMvxAndroidBindingContext Current()
            => _inflating != null && _inflating.Count > 0 ? _inflating.Peek() : null;

        internal static IDisposable Inflating(IMvxAndroidBindingContext context)
        {
            (_inflating ??= new Stack<IMvxAndroidBindingContext>()).Push(context);
            return new Pop();
        }

        private sealed class Pop : IDisposable
        {
            public void Dispose() => _inflating.Pop();
        }
    }
}
