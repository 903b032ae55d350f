/*
 * Collapses the bound view to Gone only when the message status is FAILED. Every other status,
 * FORMED included, keeps it Visible.
 */
using Android.Views;
using VALBETRA.Core.Units.Messenger.Enums;
using MvvmCross;
using MvvmCross.Converters;
using MvvmCross.Converters;
using System;
using System.Globalization;
using System.Runtime.CompilerServices;
using Math = System.Math;
using View = Android.Views.View;

namespace VALBETRA.Droid.Converters;

[Preserve(AllMembers = true)]
public class MessageTimeToVisibilityConverter : MvxValueConverter<MessageStatus, Android.Views.ViewStates>
{
    protected override Android.Views.ViewStates Convert(MessageStatus value, Type targetType, object parameter, CultureInfo culture)
    {
        if (value == MessageStatus.FAILED)
            return Android.Views.ViewStates.Gone; 
		else
            return Android.Views.ViewStates.Visible;
    }
}
