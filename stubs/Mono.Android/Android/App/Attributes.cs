// Stand-in of Mono.Android (the Android host), written for this project: the manifest attributes of
// activities and the application. The stand-in's ActivityThread reads MainLauncher and NoHistory.
using System;
using Android.Content.PM;
using Android.Views;

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public sealed partial class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public string Name { get; set; }
        public string Theme { get; set; }
        public string Icon { get; set; }
        public bool MainLauncher { get; set; }
        public bool NoHistory { get; set; }
        public bool Exported { get; set; }
        public ScreenOrientation ScreenOrientation { get; set; }
        public LaunchMode LaunchMode { get; set; }
        public SoftInput WindowSoftInputMode { get; set; }
        public ConfigChanges ConfigurationChanges { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public sealed partial class ApplicationAttribute : Attribute
    {
        public string Label { get; set; }
        public string Name { get; set; }
        public string Theme { get; set; }
        public string Icon { get; set; }
        public bool AllowBackup { get; set; }
        public bool Debuggable { get; set; }
        public bool UsesCleartextTraffic { get; set; }
        public bool LargeHeap { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = false)]
    public sealed partial class IntentFilterAttribute : Attribute
    {
        public IntentFilterAttribute(string[] actions)
        {
            Actions = actions;
        }

        public string[] Actions { get; }
        public string[] Categories { get; set; }
        public string DataHost { get; set; }
        public string DataScheme { get; set; }
        public string DataPathPrefix { get; set; }
        public string DataMimeType { get; set; }
        public string[] DataMimeTypes { get; set; }
        public bool AutoVerify { get; set; }
    }

    public enum Result
    {
        Canceled = 0,
        FirstUser = 1,
        Ok = -1
    }
}

namespace Android.Content.PM
{
    public enum ScreenOrientation
    {
        Unspecified = -1,
        Landscape = 0,
        Portrait = 1,
        User = 2,
        Behind = 3,
        Sensor = 4,
        Nosensor = 5,
        FullSensor = 10,
        Locked = 14
    }

    public enum LaunchMode
    {
        Multiple = 0,
        SingleTop = 1,
        SingleTask = 2,
        SingleInstance = 3
    }

    [Flags]
    public enum ConfigChanges
    {
        Mcc = 0x1,
        Mnc = 0x2,
        Locale = 0x4,
        Touchscreen = 0x8,
        Keyboard = 0x10,
        KeyboardHidden = 0x20,
        Navigation = 0x40,
        Orientation = 0x80,
        ScreenLayout = 0x100,
        UiMode = 0x200,
        ScreenSize = 0x400,
        SmallestScreenSize = 0x800,
        Density = 0x1000,
        LayoutDirection = 0x2000,
        FontScale = 0x40000000
    }

    public enum Permission
    {
        Denied = -1,
        Granted = 0
    }
}

namespace Android.Views
{
    [Flags]
    public enum SoftInput
    {
        StateUnspecified = 0x0,
        StateUnchanged = 0x1,
        StateHidden = 0x2,
        StateAlwaysHidden = 0x3,
        StateVisible = 0x4,
        StateAlwaysVisible = 0x5,
        AdjustUnspecified = 0x0,
        AdjustResize = 0x10,
        AdjustPan = 0x20,
        AdjustNothing = 0x30
    }
}
