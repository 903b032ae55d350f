/*
 * Makes a view visible only once the comment load state is Loaded or AllCommentsLoaded, and hides
 * it in every other load state.
 */
using Android.OS;
using Android.Runtime;
using Android.Views;
using VALBETRA.Core.Units.Publications.Enums;
using MvvmCross.Converters;
using System;
using System.Globalization;

namespace VALBETRA.Droid.Converters
{
    /// <summary>
    /// represents a converter that scales comment load state and outputs corresponding visibility.
    /// </summary>
    [Preserve(AllMembers = true)]
    public class CommentsEmptyLabelVisibilityConverter : MvxValueConverter<CommentLoadState, ViewStates>
    {
        protected override ViewStates Convert(CommentLoadState value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only these two load states show the view. Every other CommentLoadState value returns
            // Gone, which also removes the view from layout.
            if (value == CommentLoadState.Loaded || value == CommentLoadState.AllCommentsLoaded)
                return ViewStates.Visible;
            return ViewStates.Gone;
        }
    }
}
