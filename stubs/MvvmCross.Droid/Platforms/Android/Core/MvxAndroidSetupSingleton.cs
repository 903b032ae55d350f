// Replacement of MvvmCross, written for this project: runs the app's setup once, whichever
// comes first (the launcher activity, any MvxActivity, or the host). The setup class is the one the app's
// MvxAndroidApplication registered, else the one MvxAndroidSetup subclass of the loaded assemblies.
using System;
using System.Linq;
using System.Reflection;
using Android.Content;

namespace MvvmCross.Platforms.Android.Core
{
    public sealed class MvxAndroidSetupSingleton
    {
        private static readonly object Gate = new object();
        private static MvxAndroidSetupSingleton _instance;
        private readonly Context _applicationContext;
        private bool _initialized;

        private MvxAndroidSetupSingleton(Context applicationContext)
        {
            _applicationContext = applicationContext;
        }

        internal static Type SetupType { get; set; }

        public static MvxAndroidSetupSingleton EnsureSingletonAvailable(Context applicationContext)
        {
            lock (Gate)
            {
                return _instance ??= new MvxAndroidSetupSingleton(applicationContext?.ApplicationContext ?? applicationContext);
            }
        }

        /// <summary>Forgets the setup that ran, as a new process would (a host that starts the app again).</summary>
        public static void Reset()
        {
            lock (Gate)
            {
                _instance = null;
            }
        }

        public void EnsureInitialized()
        {
            lock (Gate)
            {
                if (_initialized) return;
                _initialized = true;
                var setup = (MvxAndroidSetup)Activator.CreateInstance(SetupType ?? FindSetupType());
                setup.Initialize(_applicationContext);
            }
        }

        private static Type FindSetupType()
        {
            var candidates = AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic)
                .SelectMany(a =>
                {
                    try
                    {
                        return a.GetTypes();
                    }
                    catch (ReflectionTypeLoadException e)
                    {
                        return e.Types.Where(t => t != null).ToArray();
                    }
                })
                .Where(t => typeof(MvxAndroidSetup).IsAssignableFrom(t) && !t.IsAbstract && t.GetConstructor(Type.EmptyTypes) != null)
                .ToList();
            return candidates.Count == 1
                ? candidates[0]
                : throw new InvalidOperationException("Register the app's setup (MvxAndroidApplication<TSetup, TApp>); found " + candidates.Count + " setup classes");
        }
    }
}
