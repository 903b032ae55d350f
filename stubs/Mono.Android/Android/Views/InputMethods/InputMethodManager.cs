// Stand-in of Mono.Android (the Android host), written for this project: the soft keyboard, which here is
// only a state (shown or hidden); typing comes from the host through EditText's text.
using System;
using Android.OS;

namespace Android.Views.InputMethods
{
    [Flags]
    public enum HideSoftInputFlags
    {
        None = 0,
        ImplicitOnly = 1,
        NotAlways = 2
    }

    [Flags]
    public enum ShowFlags
    {
        None = 0,
        Implicit = 1,
        Forced = 2
    }

    public enum ImeAction
    {
        Unspecified = 0,
        None = 1,
        Go = 2,
        Search = 3,
        Send = 4,
        Next = 5,
        Done = 6,
        Previous = 7
    }

    public partial class InputMethodManager : Java.Lang.Object
    {
        public static bool KeyboardShown { get; private set; }

        public bool IsAcceptingText => KeyboardShown;

        public bool IsActive => KeyboardShown;

        public bool ShowSoftInput(View view, ShowFlags flags) => KeyboardShown = true;

        public bool ShowSoftInput(View view, int flags) => KeyboardShown = true;

        public bool HideSoftInputFromWindow(IBinder windowToken, HideSoftInputFlags flags)
        {
            var wasShown = KeyboardShown;
            KeyboardShown = false;
            return wasShown;
        }

        public bool HideSoftInputFromWindow(IBinder windowToken, int flags) => HideSoftInputFromWindow(windowToken, (HideSoftInputFlags)flags);

        public void ToggleSoftInput(ShowFlags showFlags, HideSoftInputFlags hideFlags) => KeyboardShown = !KeyboardShown;
    }
}
