// Stand-in of Mono.Android (the Android host), written for this project: the stand-in device runs Android 14
// (API level 34), and its storage is a folder of this machine's user data.
using System;

namespace Android.OS
{
    public enum BuildVersionCodes
    {
        OMr1 = 27,
        Tiramisu = 33,
        UpsideDownCake = 34
    }

    public static partial class Build
    {
        public static partial class VERSION
        {
            public static BuildVersionCodes SdkInt => BuildVersionCodes.UpsideDownCake;
        }
    }

    public static partial class Environment
    {
        public const string DirectoryDownloads = "Download";
        public const string DirectoryPictures = "Pictures";

        private static string _deviceRoot;

        /// <summary>
        /// The root of the device's storage: a folder of this machine's user data, unless the host sets another
        /// (a fresh device, or the one an earlier run used).
        /// </summary>
        public static string DeviceRoot
        {
            get => _deviceRoot ?? System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData, System.Environment.SpecialFolderOption.Create), "android-stand-in");
            set => _deviceRoot = value;
        }

        public static Java.IO.File ExternalStorageDirectory => new Java.IO.File(System.IO.Path.Combine(DeviceRoot, "storage", "emulated", "0"));

        public static Java.IO.File GetExternalStoragePublicDirectory(string type) => new Java.IO.File(ExternalStorageDirectory, type ?? string.Empty);
    }
}

namespace Android
{
    public static partial class Manifest
    {
        public static partial class Permission
        {
            public const string PostNotifications = "android.permission.POST_NOTIFICATIONS";
            public const string ReadExternalStorage = "android.permission.READ_EXTERNAL_STORAGE";
            public const string ReadMediaImages = "android.permission.READ_MEDIA_IMAGES";
        }
    }
}
