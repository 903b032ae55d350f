/*
 * Opens the liked users' list in portrait; the activity only names its layout, with no keyboard
 * resize as the form screens have.
 */
using Android.App;
using Android.Content.PM;
using VALBETRA.Core.ViewModels.Publications;
using VALBETRA.Droid.Views.Abstract;
using MvvmCross.Platforms.Android.Presenters.Attributes;

namespace VALBETRA.Droid.Views.Publications
{
    /// <summary>
    /// The users who liked a comment.
    /// </summary>
    [MvxActivityPresentation]
    [Activity(Theme = "@style/Valbetra.MainTheme", ScreenOrientation = ScreenOrientation.Portrait)]
    public class CommentLikedUsersActivity : BaseInnerActivity<CommentLikedUsersViewModel>
    {
        /// <summary>
        /// Layout shown by the base activity.
        /// </summary>
        protected override int LayoutId => Resource.Layout.activity_comment_liked_users;
    }
}
