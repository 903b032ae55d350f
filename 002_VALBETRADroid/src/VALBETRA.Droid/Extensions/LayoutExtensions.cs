/*
 * Resolves layout resource IDs from names by reflection, and reads the system's status bar and
 * navigation bar heights in pixels.
 */
using System;
using Android.Content;
using Android.Content.Res;
using Android.Runtime;

namespace VALBETRA.Droid.Extensions;

public static class LayoutExtensions {
    public static int GetLayoutIdFromString(this string url)
    {
        try
        {
            if (string.IsNullOrEmpty(url))
            {
                return 0;
            }

            string className;
            if (url.StartsWith("res:"))
            {
                // Drops the four-character res: prefix, so res:empty_common becomes empty_common.
                className = url[4..];
            }
            else
            {
                className = url;
            }

            // Reads the static field of that name on Resource.Layout. For an unknown name,
            // GetField returns null, the dereference throws, and the catch below turns that into
            // 0.
            return (int)typeof(Resource.Layout)
                .GetField(className)
                .GetValue(null);
        }
        catch (Exception e)
        {
            Console.WriteLine(e);
            return 0;
        }
    }
    
    public static int GetStatusBarHeight(this Context context) {
        int statusBarHeight = 0;
        // Queries the framework's own dimen. An identifier of 0 means the platform defines none,
        // and the height stays 0.
        var identifier = context.Resources.GetIdentifier("status_bar_height", "dimen", "android");
        if (identifier > 0) {
            statusBarHeight = context.Resources.GetDimensionPixelSize(identifier);
        }

        return statusBarHeight;
    }
    
    public static int GetNavigationBarHeight(this Context context) {
        Resources resources = context.Resources;
        int resourceId = resources.GetIdentifier("navigation_bar_height", "dimen", "android");
        if (resourceId > 0) {
            return resources.GetDimensionPixelSize(resourceId);
        }

        return 0;
    }
}
