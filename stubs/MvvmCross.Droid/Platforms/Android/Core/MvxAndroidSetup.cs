// Replacement of MvvmCross, written for this project: the app's setup. It joins MvvmCross to the
// Android host in this order: logging (ILoggerFactory, ILogger<T>), the main-thread dispatcher (the main
// looper), the current top activity, InitializeFirstChance (where the app registers its platform services),
// the target bindings (FillTargetFactories) and value converters (FillValueConverters), the view presenter,
// then the app itself (created, Initialize), and last InitializeLastChance.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Android.App;
using Android.Content;
using Microsoft.Extensions.Logging;
using MvvmCross.Base;
using MvvmCross.Binding.Bindings.Target.Construction;
using MvvmCross.Converters;
using MvvmCross.IoC;
using MvvmCross.Platforms.Android.Presenters;
using MvvmCross.Platforms.Android.Views;
using MvvmCross.Presenters;
using MvvmCross.ViewModels;

namespace MvvmCross.Platforms.Android.Core
{
    public abstract class MvxAndroidSetup
    {
        /// <summary>Names the setup class that MvxAndroidSetupSingleton runs (MvxAndroidApplication does this).</summary>
        public static void RegisterSetupType<TMvxSetup>() where TMvxSetup : MvxAndroidSetup, new()
            => MvxAndroidSetupSingleton.SetupType = typeof(TMvxSetup);

        public Context ApplicationContext { get; private set; }

        /// <summary>The assemblies whose views the presenter shows: the setup's own (the app's).</summary>
        protected virtual IEnumerable<Assembly> AndroidViewAssemblies => new[] { GetType().Assembly };

        /// <summary>The assemblies whose converters bindings can name: the setup's own (the app's).</summary>
        protected virtual IEnumerable<Assembly> ValueConverterAssemblies => new[] { GetType().Assembly };

        internal void Initialize(Context applicationContext)
        {
            ApplicationContext = applicationContext;
            var iocProvider = Mvx.IoCProvider;
            iocProvider.RegisterSingleton(CreateLogFactory());
            iocProvider.RegisterType(typeof(ILogger<>), typeof(Logger<>));
            iocProvider.RegisterSingleton<IMvxMainThreadAsyncDispatcher>(new AndroidMainThreadDispatcher());
            var topActivity = new MvxAndroidCurrentTopActivity();
            (applicationContext as Application)?.RegisterActivityLifecycleCallbacks(topActivity);
            iocProvider.RegisterSingleton<IMvxAndroidCurrentTopActivity>(topActivity);

            InitializeFirstChance(iocProvider);

            var targets = new MvxTargetBindingFactoryRegistry();
            FillTargetFactories(targets);
            iocProvider.RegisterSingleton<IMvxTargetBindingFactoryRegistry>(targets);
            var converters = new MvxValueConverterRegistry();
            FillValueConverters(converters);
            iocProvider.RegisterSingleton<IMvxValueConverterRegistry>(converters);
            iocProvider.RegisterSingleton<IMvxValueConverterLookup>(converters);
            iocProvider.RegisterSingleton(CreateViewPresenter());

            CreateApp(iocProvider).Initialize();

            InitializeLastChance(iocProvider);
        }

        protected abstract IMvxApplication CreateApp(IMvxIoCProvider iocProvider);

        protected virtual void InitializeFirstChance(IMvxIoCProvider iocProvider)
        {
        }

        protected virtual void InitializeLastChance(IMvxIoCProvider iocProvider)
        {
        }

        /// <summary>Registers the app's own target bindings; the built-in Android ones are already there.</summary>
        protected virtual void FillTargetFactories(IMvxTargetBindingFactoryRegistry registry)
        {
        }

        protected virtual void FillValueConverters(IMvxValueConverterRegistry registry) => registry.Fill(ValueConverterAssemblies);

        protected virtual IMvxViewPresenter CreateViewPresenter() => new MvxAndroidViewPresenter(AndroidViewAssemblies);

        /// <summary>The log factory behind every ILogger&lt;T&gt;; by default it writes to CreateLogProvider's provider, if any.</summary>
        protected virtual ILoggerFactory CreateLogFactory() => LoggerFactory.Create(builder =>
        {
            var provider = CreateLogProvider();
            if (provider != null) builder.AddProvider(provider);
        });

        protected virtual ILoggerProvider CreateLogProvider() => null;
    }

    public abstract class MvxAndroidSetup<TApplication> : MvxAndroidSetup where TApplication : class, IMvxApplication, new()
    {
        /// <summary>The app's core assembly, then the setup's own (whose converters win a name both have).</summary>
        protected override IEnumerable<Assembly> ValueConverterAssemblies => base.ValueConverterAssemblies.Prepend(typeof(TApplication).Assembly).Distinct();

        protected override IMvxApplication CreateApp(IMvxIoCProvider iocProvider) => iocProvider.IoCConstruct<TApplication>();
    }
}
