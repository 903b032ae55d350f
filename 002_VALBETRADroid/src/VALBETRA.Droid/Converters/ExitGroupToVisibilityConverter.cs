/*
 * Shows the bound view only for CUSTOM conversations. Every other conversation type leaves it
 * Invisible, so it keeps its layout space instead of collapsing.
 */
using Android.Views;
using VALBETRA.Core.Units.Messenger.Enums;
using MvvmCross;
using MvvmCross.Converters;
using MvvmCross.Converters;
using System;
using System.Globalization;
using Math = System.Math;
using View = Android.Views.View;

namespace VALBETRA.Droid.Converters;

[Preserve(AllMembers = true)]
public class ExitGroupToVisibilityConverter : MvxValueConverter<ConversationType, Android.Views.ViewStates>
{
    protected override ViewStates Convert(ConversationType value, Type targetType, object parameter, CultureInfo culture)
    {
        return (value == ConversationType.CUSTOM ? ViewStates.Visible : ViewStates.Invisible);
    }
}
