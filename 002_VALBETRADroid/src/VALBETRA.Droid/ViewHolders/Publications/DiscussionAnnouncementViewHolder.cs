/*
 * Shows a discussion announcement with an optional photo pager and a description that may show a
 * more-details view. Binding from PublicationPOCO pushes Photos, VariantClickCommand and
 * Description into properties whose setters update the views directly. A non-empty photo list
 * shows the pager container and fills a PointPhotosAdapter, which is created once per holder and
 * reused when the holder is recycled. Tapping a photo in the adapter runs the bound command.
 * Setting the description also schedules a check of its laid-out line count to decide whether the
 * details view appears.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using AndroidX.ConstraintLayout.Widget;
using AndroidX.ViewPager.Widget;
using VALBETRA.Core.Units.Publications.Models.POCO;
using VALBETRA.Droid.Adapters;
using Google.Android.Material.Tabs;
using MvvmCross.Binding.BindingContext;
using MvvmCross.DroidX.RecyclerView;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using Plugin.CurrentActivity;

namespace VALBETRA.Droid.ViewHolders.Publications
{
    public class DiscussionAnnouncementViewHolder : MvxRecyclerViewHolder
    {
        private ConstraintLayout _photosList;
        private ViewPager _viewPager;
        private TabLayout _tabs;
        private PointPhotosAdapter _photosAdapter;
        private readonly TextView _details;
        private readonly TextView _tvDescription;

        private List<PublicationPhotoPOCO> _photoSource;
        private string _description;
        
        public DiscussionAnnouncementViewHolder(View itemView, IMvxAndroidBindingContext context) : base(itemView, context)
        {
            _photosList = itemView.FindViewById<ConstraintLayout>(Resource.Id.cl_element_photo_view_container);
            _viewPager = itemView.FindViewById<ViewPager>(Resource.Id.vp_messages_photos_pager);
            _tabs = itemView.FindViewById<TabLayout>(Resource.Id.tabs);
            // The tabs follow the pager's pages and act as a page indicator.
            _tabs.SetupWithViewPager(_viewPager);
            _tvDescription = itemView.FindViewById<TextView>(Resource.Id.tv_announcement_messages_description);
            _details = itemView.FindViewById<TextView>(Resource.Id.tv_more_description);
            
            this.DelayBind(() =>
            {
                var set = this.CreateBindingSet<DiscussionAnnouncementViewHolder, PublicationPOCO>();
                set.Bind(this).For(v => v.PhotoSource).To(po => po.Photos);
                set.Bind(this).For(v => v.ClickCommand).To(po => po.VariantClickCommand);
                set.Bind(this).For(v => v.Description).To(vm => vm.Description);
                set.Apply();
            });
        }
        
        public ICommand ClickCommand { get; set; }

        public List<PublicationPhotoPOCO> PhotoSource
        {
            get
            {
                return _photoSource;
            }
            set
            {
                _photoSource = value;

                // A null or empty list hides the whole photo container and leaves the adapter and
                // its old URLs untouched.
                if (_photoSource?.Any() == true)
                {
                    _photosList.Visibility = ViewStates.Visible;

                    SetupViewPager();
                }
                else
                {
                    _photosList.Visibility = ViewStates.Gone;
                }
            }
        }

        private void SetupViewPager()
        {
            // The adapter is built on the first non-empty list. Later lists only replace its URLs
            // and notify it, so a recycled holder keeps one adapter.
            if (_photosAdapter == null)
            {
                _photosAdapter = new PointPhotosAdapter(
                    CrossCurrentActivity.Current.Activity,
                    ImageClick);

                // The URLs are set before the adapter is attached, so the pager reads the full
                // list when it first lays out pages.
                _photosAdapter.PhotosUrls = PhotoSource.Select(x => x.ImageUrl).ToList();

                _viewPager.Adapter = _photosAdapter;
            }
            else
            {
                _photosAdapter.PhotosUrls = PhotoSource.Select(x => x.ImageUrl).ToList();
                _photosAdapter.NotifyDataSetChanged();
            }

            // This is reached only with at least one photo, so exactly one photo hides the
            // indicator and two or more show it.
            if (PhotoSource.ToList().Count == 1)
            {
                _tabs.Visibility = ViewStates.Gone;
            }
            else
            {
                _tabs.Visibility = ViewStates.Visible;
            }
        }

        /// <summary>
        /// The adapter calls this on a photo tap. With no bound command nothing happens, and the
        /// command always receives null.
        /// </summary>
        private void ImageClick()
        {
            ClickCommand?.Execute(null);
        }

        public string Description
        {
            get
            {
                return _description;
            }
            set
            {
                _description = value;
                _tvDescription.Text = value;
                
                SetDetailsVisibility();
            }
        }

        
        private void SetDetailsVisibility()
        {
            // Post defers the check until the TextView has measured its new text, because Layout
            // is null or stale before that.
            _tvDescription.Post(() =>
            {
                // With no layout or no text yet, the details view stays hidden.
                if (_tvDescription?.Layout?.Text == null)
                {
                    _details.Visibility = ViewStates.Gone;
                    return;
                }
                
                // Only more than five laid-out lines show the details view, so six lines show it
                // and exactly five hide it.
                if (_tvDescription.Layout.LineCount > 5)
                {
                    _details.Visibility = ViewStates.Visible;
                }
                else
                {
                   _details.Visibility = ViewStates.Gone;
                }
            });
            
        }
    }
}
