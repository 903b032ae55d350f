// Replacement of MvvmCross, written for this project: BindingInflate on any view that owns an
// Android binding context (activities, fragments, list rows).
using Android.Views;
using MvvmCross.Binding.BindingContext;

namespace MvvmCross.Platforms.Android.Binding.BindingContext
{
    public static class MvxBindingContextOwnerExtensions
    {
        public static View BindingInflate(this IMvxBindingContextOwner owner, int resourceId, ViewGroup viewGroup)
            => AndroidContext(owner).BindingInflate(resourceId, viewGroup);

        public static View BindingInflate(this IMvxBindingContextOwner owner, int resourceId, ViewGroup viewGroup, bool attachToParent)
            => AndroidContext(owner).BindingInflate(resourceId, viewGroup, attachToParent);

        private static IMvxAndroidBindingContext AndroidContext(IMvxBindingContextOwner owner)
            => owner.BindingContext as IMvxAndroidBindingContext
               ?? throw new System.InvalidOperationException($"{owner.GetType().Name} has no Android binding context");
    }
}
