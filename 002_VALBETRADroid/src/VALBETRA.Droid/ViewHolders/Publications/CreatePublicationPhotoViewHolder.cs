/*
 * Sizes one photo cell of a publication-creation list from a relative size bound from the item's
 * PublicationPhotoPOCO. The binding is registered in DelayBind, so sizing runs when a data context
 * arrives and RelativeImageSize is assigned. The setter turns the width fraction into pixels of
 * the current activity's screen width and derives the height as a ratio of that width. It then
 * applies both sizes to the container and to the image view, and crops the image to fill the cell.
 */
using Android.Animation;
using Android.Content;
using Android.Views;
using Android.Widget;
using AndroidX.ConstraintLayout.Widget;
using AndroidX.ViewPager.Widget;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Units.Publications.Models.POCO;
using VALBETRA.Droid.Interfaces;
using VALBETRA.Droid.Widgets;
using MvvmCross.Binding.BindingContext;
using MvvmCross.DroidX.RecyclerView;
using MvvmCross.Platforms.Android.Binding.BindingContext;


namespace VALBETRA.Droid.ViewHolders.Publications
{
    public class CreatePublicationPhotoViewHolder : MvxRecyclerViewHolder
    {
        private readonly ConstraintLayout _rootView;
        private readonly CustomImageView _ivUserMessageImage;
        private ImageSize _relativeImageSize;

        public CreatePublicationPhotoViewHolder(View itemView, IMvxAndroidBindingContext context) : base(
            itemView, context)
        {
            _rootView = itemView.FindViewById<ConstraintLayout>(Resource.Id.clImageContainer);
            _ivUserMessageImage = itemView.FindViewById<CustomImageView>(Resource.Id.iv_publication_image_item);

            this.DelayBind(() =>
            {
                var set = this.CreateBindingSet<CreatePublicationPhotoViewHolder, PublicationPhotoPOCO>();
                set.Bind(this).For(v => v.RelativeImageSize).To(vm => vm.RelativeImageSize);
                set.Apply();
            });
        }

        public ImageSize RelativeImageSize
        {
            get { return this._relativeImageSize; }
            set
            {
                // A null size is ignored, so the cell keeps its previous size and layout.
                if (value == null)
                {
                    return;
                }

                this._relativeImageSize = value;
                
                // The container must sit in a FlexboxLayoutManager list, because the cast throws
                // if its layout params are of another type.
                var cellParams = (Android.Flexbox.FlexboxLayoutManager.LayoutParams) this._rootView.LayoutParameters;
                
                // The current activity must implement IScreenWidthActivity, because otherwise the
                // as-cast gives null and reading WidthPixels throws.
                var screenWidth = (Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity as IScreenWidthActivity).WidthPixels;

                // A full-width cell takes the whole screen width. A narrower one loses the pixel
                // value DpToPx returns for 0.5; for example, a screen of 1080 and a Width of 0.5
                // give 540 minus that value.
                if(value.Width == 1)
                    cellParams.Width = (int) (screenWidth * value.Width);
                else
                    cellParams.Width = (int) (screenWidth * value.Width) - VALBETRA.Droid.Helpers.PixelsConverter.DpToPx(0.5);
                // Height is a multiplier of the computed width. For example, a width of 540 and a
                // Height of 0.75 give 405.
                cellParams.Height = (int) (cellParams.Width * value.Height);
                
                // The params are assigned back because Android only applies changed layout params
                // when they are set on the view.
                this._rootView.LayoutParameters = cellParams;
                var imageParams = _ivUserMessageImage.LayoutParameters;
                imageParams.Width = cellParams.Width;
                imageParams.Height = cellParams.Height;
                _ivUserMessageImage.LayoutParameters = imageParams;
                this._ivUserMessageImage.ScaleType = ImageView.ScaleType.CenterCrop;
            }
        }
    }
}
