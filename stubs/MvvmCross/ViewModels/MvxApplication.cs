// Replacement of the MvvmCross package, written for this project: the application object. Building it
// registers what MvvmCross's setup would (the application itself, the messenger, the main-thread
// dispatcher and the navigation service), unless the host registered its own first.
using System;
using System.Collections.Generic;
using MvvmCross.Base;
using MvvmCross.IoC;
using MvvmCross.Navigation;
using MvvmCross.Plugin.Messenger;

namespace MvvmCross.ViewModels
{
    public interface IMvxApplication
    {
        void Initialize();
    }

    public abstract class MvxApplication : IMvxApplication
    {
        protected MvxApplication()
        {
            var ioc = Mvx.IoCProvider;
            ioc.RegisterSingleton<IMvxApplication>(this);
            if (!ioc.CanResolve<IMvxMessenger>())
            {
                ioc.RegisterSingleton<IMvxMessenger>(new MvxMessengerHub());
            }
            if (!ioc.CanResolve<IMvxMainThreadAsyncDispatcher>())
            {
                ioc.RegisterSingleton<IMvxMainThreadAsyncDispatcher>(new MvxInlineMainThreadDispatcher());
            }
            if (!ioc.CanResolve<IMvxNavigationService>())
            {
                ioc.LazyConstructAndRegisterSingleton<IMvxNavigationService, MvxNavigationService>();
            }
        }

        public abstract void Initialize();

        /// <summary>The creatable classes of the assembly that holds the application class.</summary>
        protected IEnumerable<Type> CreatableTypes() => GetType().Assembly.CreatableTypes();

        protected virtual IMvxViewModelLocator CreateDefaultViewModelLocator() => new MvxDefaultViewModelLocator();

        protected void RegisterCustomAppStart<TMvxAppStart>() where TMvxAppStart : class, IMvxAppStart
            => Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IMvxAppStart, TMvxAppStart>();
    }
}
