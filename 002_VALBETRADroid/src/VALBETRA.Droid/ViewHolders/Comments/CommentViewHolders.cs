/*
 * Fills comment list rows for two kinds of comment: photo comments and text comments. Each holder
 * finds its child views once in the constructor. It then wires clicks and long clicks to commands
 * on the bound CommentPOCO through a deferred MvvmCross binding set. Its Bind method writes the
 * avatar, the short name and the payload content straight into the views. The image holder also
 * resizes its payload frame from the photo's height coefficient.
 */
using System.Globalization;
using Android.Views;
using Android.Widget;
using AndroidX.ConstraintLayout.Widget;
using VALBETRA.Core.Common.Extensions;
using VALBETRA.Core.Units.Messenger.Models.Payloads;
using VALBETRA.Core.Units.Publications.Models.POCO;
using VALBETRA.Droid.Widgets;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Commands;
using MvvmCross.DroidX.RecyclerView;
using MvvmCross.Platforms.Android.Binding.BindingContext;

namespace VALBETRA.Droid.ViewHolders.Comments
{
    /// <summary>
    /// Row for a comment with a PhotoPayload: tapping the photo runs the screen-photo command,
    /// long-pressing it runs the menu command, and tapping the avatar or the name runs the
    /// author-information command.
    /// </summary>
    public class ImageCommentViewHolder: MvxRecyclerViewHolder, ICommentViewHolder
    {
        private readonly RoundedCustomImageView _ivUserPhoto;
        private readonly TextView _tvUserName;
        private readonly CustomImageView _ivUserMessageImage;
        private readonly RoundedView _clImageMessagePayload;

        public ImageCommentViewHolder(View itemView, IMvxAndroidBindingContext context) : base(itemView, context)
        {
            _ivUserPhoto = itemView.FindViewById<RoundedCustomImageView>(Resource.Id.iv_comment_user_photo);
            _tvUserName = itemView.FindViewById<TextView>(Resource.Id.tv_comment_user_name);
            _ivUserMessageImage = itemView.FindViewById<CustomImageView>(Resource.Id.iv_message_image);
            _clImageMessagePayload = itemView.FindViewById<RoundedView>(Resource.Id.cl_image_message_payload);

            // DelayBind holds the binding set until the row is given its data context, so the
            // command names resolve against the CommentPOCO the row is showing.
            context.DelayBind(() =>
            {
                var set = this.CreateBindingSet<ImageCommentViewHolder, CommentPOCO>();
                set.Bind(_ivUserPhoto).For("Click").To("ShowAuthorInformationCommand");
                set.Bind(_tvUserName).For("Click").To("ShowAuthorInformationCommand");
                set.Bind(_ivUserMessageImage).For("LongClick").To("ShowMenuCommand");
                set.Bind(_ivUserMessageImage).For("Click").To("ShowScreenPhotoCommand");
                set.Apply();
            });
        }

        public void Bind(CommentPOCO comment)
        {
            _ivUserPhoto.Placeholder = "res:placeholder_user_avatar";
            _ivUserPhoto.LoadingPlaceholderImagePath = comment.AuthorAvatarUrl.GetPreloadImageUri();
            _ivUserPhoto.ImageUrl = comment.AuthorAvatarUrl.GetImagesUri(ratio: Core.Common.Enums.PhotoSize.Preload);
            _tvUserName.Text = comment.UserShortName;

            _ivUserMessageImage.EnableImageInteraction = true;
            _ivUserMessageImage.Placeholder = "res:placeholder_image";
            // The null-conditional cast means a payload that is not a PhotoPayload leaves both
            // image paths null instead of throwing.
            _ivUserMessageImage.LoadingPlaceholderImagePath = (comment.Payload as PhotoPayload)?.ImageUrl.GetPreloadImageUri();
            _ivUserMessageImage.ImageUrl = (comment.Payload as PhotoPayload)?.ImageUrl.GetMiddleImageUri();
            // The ratio string is width:height for ConstraintLayout, so the frame's height becomes
            // the coefficient times its width. A coefficient of 1.5 gives "1:1.50", and a missing
            // photo payload falls back to 0.7, giving "1:0.70". InvariantCulture keeps the decimal
            // separator a dot on locales that use a comma. Assigning the params back makes the
            // view pick up the new ratio.
            var layoutParameters = (ConstraintLayout.LayoutParams)_clImageMessagePayload.LayoutParameters;
            layoutParameters.DimensionRatio = "1:" + ((comment.Payload as PhotoPayload)?.HeightCoefficient ?? 0.7f).ToString("0.00", CultureInfo.InvariantCulture);
            _clImageMessagePayload.LayoutParameters = layoutParameters;
        }
    }

    /// <summary>
    /// Row for a plain-text comment. Here the menu opens on a long press of the message text rather
    /// than of an image.
    /// </summary>
    public class TextCommentViewHolder : MvxRecyclerViewHolder, ICommentViewHolder
    {
        private readonly RoundedCustomImageView _ivUserPhoto;
        private readonly TextView _tvUserName;
        private readonly TextView _tvUserMessage;

        public TextCommentViewHolder(View itemView, IMvxAndroidBindingContext context) : base(itemView, context)
        {
            _ivUserPhoto = itemView.FindViewById<RoundedCustomImageView>(Resource.Id.iv_comment_user_photo);
            _tvUserName = itemView.FindViewById<TextView>(Resource.Id.tv_comment_user_name);
            _tvUserMessage = itemView.FindViewById<TextView>(Resource.Id.tv_comment_user_message);

            context.DelayBind(() =>
            {
                var set = this.CreateBindingSet<TextCommentViewHolder, CommentPOCO>();
                set.Bind(_ivUserPhoto).For("Click").To("ShowAuthorInformationCommand");
                set.Bind(_tvUserName).For("Click").To("ShowAuthorInformationCommand");
                set.Bind(_tvUserMessage).For("LongClick").To("ShowMenuCommand");
                set.Apply();
            });
        }

        public void Bind(CommentPOCO comment)
        {
            _ivUserPhoto.Placeholder = "res:placeholder_user_avatar";
            _ivUserPhoto.LoadingPlaceholderImagePath = comment.AuthorAvatarUrl.GetPreloadImageUri();
            _ivUserPhoto.ImageUrl = comment.AuthorAvatarUrl.GetImagesUri(ratio: Core.Common.Enums.PhotoSize.Preload);
            _tvUserName.Text = comment.UserShortName;
            // A payload that is not a TextPayload sets the text to null, which replaces any text
            // left from the row's previous item.
            _tvUserMessage.Text = (comment.Payload as TextPayload)?.Text;
        }
    }
}
