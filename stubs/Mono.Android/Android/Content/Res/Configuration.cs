// Stand-in of Mono.Android (the Android host), written for this project: the device's configuration
// (portrait, day mode).
using System;

namespace Android.Content.Res
{
    [Flags]
    public enum UiMode
    {
        NightUndefined = 0x00,
        NightNo = 0x10,
        NightYes = 0x20,
        NightMask = 0x30,
        TypeNormal = 0x01
    }

    public enum Orientation
    {
        Undefined = 0,
        Portrait = 1,
        Landscape = 2
    }

    public partial class Configuration : Java.Lang.Object
    {
        /// <summary>
        /// Android's new Configuration starts undefined; not here.
        /// </summary>
        public UiMode UiMode { get; set; } = UiMode.NightNo | UiMode.TypeNormal;

        public Orientation Orientation { get; set; } = Orientation.Portrait;

        public float FontScale { get; set; } = 1f;
    }
}
