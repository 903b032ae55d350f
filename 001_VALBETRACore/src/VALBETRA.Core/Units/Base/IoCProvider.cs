using MvvmCross;

namespace VALBETRA.Core.Units.Base
{
    /// <summary>
    /// The app's container, for the view models that resolve a service when they need it
    /// </summary>
    public static class IoCProvider
    {
        public static T Resolve<T>() where T : class => Mvx.IoCProvider.Resolve<T>();
    }
}
