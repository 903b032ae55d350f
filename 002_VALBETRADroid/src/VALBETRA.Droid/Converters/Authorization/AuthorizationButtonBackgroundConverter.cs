/*
 * Picks the authorization button's background drawable from a bool that says whether the button is
 * active. The drawable is loaded through the application context on each conversion.
 */
using Android.Runtime;
using Android.Views;
using AndroidX.Core.Content;
using MvvmCross.Converters;
using System;
using System.Globalization;

namespace VALBETRA.Droid.Converters.Authorization
{
    /// <summary>
    /// represents a converter that scales active <see cref="bool"/> (<see cref="Android.Widget.Button"/>) to draw button background in nessecary color.
    /// </summary>
    public class AuthorizationButtonBackgroundConverter : MvxValueConverter<bool, Android.Graphics.Drawables.Drawable>
    {
        protected override Android.Graphics.Drawables.Drawable Convert(bool value, Type targetType, object parameter, CultureInfo culture)
        {
            // False selects the disabled background and true selects the normal one.
            // ContextCompat.GetDrawable loads the drawable in a way that works across Android
            // versions.
            if (value == false)
            {
                return ContextCompat.GetDrawable(Android.App.Application.Context, Resource.Drawable.background_authorization_button_disabled);
            }
            else
            {
                return ContextCompat.GetDrawable(Android.App.Application.Context, Resource.Drawable.background_authorization_button);
            }
        }
    }
}
