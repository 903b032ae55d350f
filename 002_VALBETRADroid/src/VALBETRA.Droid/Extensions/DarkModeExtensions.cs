/*
 * Reports whether the app's current configuration is in night mode by masking UiMode with
 * NightMask. If Resources or Configuration is missing, the nullable comparison yields false.
 */
using Android.App;
using Android.Content.Res;
using Android.OS;
using Android.Runtime;

namespace VALBETRA.Droid.Extensions
{
    public static class DarkModeExtensions
    {
        public static bool IsDarkMode()
        {
            if ((int)Build.VERSION.SdkInt < 8)
            {
                return false;
            }
            
            var uiMode = Application.Context.Resources?.Configuration?.UiMode & UiMode.NightMask;
            return uiMode == UiMode.NightYes;
        }
    }
}
