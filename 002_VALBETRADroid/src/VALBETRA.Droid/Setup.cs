using Android.Widget;
using MvvmCross.Binding.Bindings.Target.Construction;
using MvvmCross.IoC;
using MvvmCross.Platforms.Android.Core;
using VALBETRA.Core;
using VALBETRA.Droid.TargetBindings;

namespace VALBETRA.Droid
{
    /// <summary>
    /// Joins the core to Android: the platform services of this assembly (every class whose name ends in Service, for
    /// each of its interfaces) before the core's App initializes, and the custom target bindings under the names the
    /// layouts and binding sets use.
    /// </summary>
    public class Setup : MvxAndroidSetup<App>
    {
        protected override void InitializeFirstChance(IMvxIoCProvider iocProvider)
        {
            typeof(Setup).Assembly.CreatableTypes().EndingWith("Service").AsInterfaces().RegisterAsLazySingleton();
            base.InitializeFirstChance(iocProvider);
        }

        protected override void FillTargetFactories(IMvxTargetBindingFactoryRegistry registry)
        {
            base.FillTargetFactories(registry);
            registry.RegisterCustomBindingFactory<TextView>(FormattedTextTargetBinding.PropertyName, view => new FormattedTextTargetBinding(view));
            registry.RegisterCustomBindingFactory<TextView>(SpannableStringTargetBinding.PropertyName, view => new SpannableStringTargetBinding(view));
            registry.RegisterCustomBindingFactory<ImageView>(CustomerServiceStarTintColor.PropertyName, view => new CustomerServiceStarTintColor(view));
        }
    }
}
