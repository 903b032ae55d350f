// Stand-in of Mono.Android (the Android host), written for this project: the package manager of the stand-in
// device, on which the app is the only package installed.
using System;

namespace Android.Content.PM
{
    [Flags]
    public enum PackageInfoFlags
    {
        MetaData = 0x80
    }

    public partial class PackageManager : Java.Lang.Object
    {
        private readonly Context _context;

        internal PackageManager(Context context)
        {
            _context = context;
        }

        /// <summary>The app's own information; any other package is not installed.</summary>
        public ApplicationInfo GetApplicationInfo(string packageName, PackageInfoFlags flags) =>
            packageName == _context.PackageName ? new ApplicationInfo { Enabled = true } : throw new NameNotFoundException(packageName);

        public ApplicationInfo GetApplicationInfo(string packageName, ApplicationInfoFlags flags) => GetApplicationInfo(packageName, (PackageInfoFlags)flags.Value);

        public sealed partial class ApplicationInfoFlags : Java.Lang.Object
        {
            private ApplicationInfoFlags(long value)
            {
                Value = value;
            }

            internal long Value { get; }

            public static ApplicationInfoFlags Of(long value) => new ApplicationInfoFlags(value);
        }

        public partial class NameNotFoundException : Android.Util.AndroidException
        {
            public NameNotFoundException(string name) : base(name)
            {
            }
        }
    }

    public partial class ApplicationInfo : Java.Lang.Object
    {
        public bool Enabled { get; set; }
    }
}

namespace Android.Util
{
    public partial class AndroidException : Java.Lang.Exception
    {
        public AndroidException(string message) : base(message)
        {
        }
    }
}
