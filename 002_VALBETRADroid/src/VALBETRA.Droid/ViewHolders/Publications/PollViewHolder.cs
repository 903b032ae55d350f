/*
 * Renders a poll publication in up to five fixed answer rows taken from the layout. The
 * constructor wraps each row's views in a PollView and stores them in order. Bind, which runs
 * after the base publication binding, walks the rows by index and fills row i from variant i. It
 * hides rows that have no variant, and fills the rest with title, percent, voter count, result
 * visibility and a voted check mark. The total voted-members text is bound separately through
 * MvvmCross to VotedMembersCountSimpleString.
 */
using System.Collections.Generic;
using System.Linq;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using AndroidX.ConstraintLayout.Widget;
using VALBETRA.Core.Units.Publications.Enums;
using VALBETRA.Core.Units.Publications.Models.POCO;
using VALBETRA.Droid.CustomControls;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using Plugin.CurrentActivity;

namespace VALBETRA.Droid.ViewHolders.Publications
{
    public class PollViewHolder : BasePublicationViewHolder
    {
        private TextView _tvVotesValue;
        
        /// <summary>
        /// Holds five rows whose index matches the index in VariantsItemsSource, so the order of
        /// the Add calls below is the display order.
        /// </summary>
        private readonly List<PollView> PollItems = new();
        
        public PollViewHolder(View itemView, IMvxAndroidBindingContext context) : base(itemView, context)
        {
            // Every row passes its six views in the same argument order, so a new row must follow
            // that order for Bind to touch the right views.
            PollItems.Add(new PollView(itemView.FindViewById<ConstraintLayout>(Resource.Id.item_element_publication_variant_1),
                                       itemView.FindViewById<TextView>(Resource.Id.tv_item_poll_agree_name),
                                       itemView.FindViewById<TextView>(Resource.Id.tv_item_poll_agree_text),
                                       itemView.FindViewById<ImageView>(Resource.Id.im_item_element_publication_variant_closed_img),
                                       itemView.FindViewById<View>(Resource.Id.v_item_element_publication_variant_progress),
                                       itemView.FindViewById<TextView>(Resource.Id.tv_item_poll_agree_percent)));
            PollItems.Add(new PollView(itemView.FindViewById<ConstraintLayout>(Resource.Id.item_element_publication_variant_2),
                                       itemView.FindViewById<TextView>(Resource.Id.tv_item_poll_against_name),
                                       itemView.FindViewById<TextView>(Resource.Id.tv_item_poll_against_text),
                                       itemView.FindViewById<ImageView>(Resource.Id.im_item_element_publication_variant_close_one_img),
                                       itemView.FindViewById<View>(Resource.Id.v_item_element_publication_variant_one_progress),
                                       itemView.FindViewById<TextView>(Resource.Id.tv_item_poll_against_percent)));
            PollItems.Add(new PollView(itemView.FindViewById<ConstraintLayout>(Resource.Id.item_element_publication_variant_3),
                                       itemView.FindViewById<TextView>(Resource.Id.tv_item_poll_abstained_name),
                                       itemView.FindViewById<TextView>(Resource.Id.tv_item_poll_abstained_text),
                                       itemView.FindViewById<ImageView>(Resource.Id.im_item_element_publication_variant_1),
                                       itemView.FindViewById<View>(Resource.Id.v_item_element_publication_variant_one2_progress),
                                       itemView.FindViewById<TextView>(Resource.Id.tv_item_poll_abstained_percent)));
            PollItems.Add(new PollView(itemView.FindViewById<ConstraintLayout>(Resource.Id.item_element_publication_variant_4),
                                       itemView.FindViewById<TextView>(Resource.Id.tv_item_poll_vote_in_forms_name),
                                       itemView.FindViewById<TextView>(Resource.Id.tv_item_poll_vote_in_forms_text),
                                       itemView.FindViewById<ImageView>(Resource.Id.im_item_element_publication_variant_5),
                                       itemView.FindViewById<View>(Resource.Id.v_item_element_publication_variant_one3_progress),
                                       itemView.FindViewById<TextView>(Resource.Id.tv_item_poll_vote_in_forms_percent)));
            PollItems.Add(new PollView(itemView.FindViewById<ConstraintLayout>(Resource.Id.item_element_publication_variant_5),
                                       itemView.FindViewById<TextView>(Resource.Id.tv_item_poll_not_voted_name),
                                       itemView.FindViewById<TextView>(Resource.Id.tv_item_poll_not_voted_text),
                                       itemView.FindViewById<ImageView>(Resource.Id.im_item_element_publication_variant_1_photo),
                                       itemView.FindViewById<View>(Resource.Id.v_item_element_publication_variant_one4_progress),
                                       itemView.FindViewById<TextView>(Resource.Id.tv_item_poll_not_voted_percent)));

            // This text view is not set in Bind. It is updated only by the delayed binding below.
            _tvVotesValue = itemView.FindViewById<TextView>(Resource.Id.tv_targeting_voted_value);

            this.DelayBind(() =>
            {
                var set = this.CreateBindingSet<PollViewHolder, PublicationPOCO>();
                set.Bind(_tvVotesValue).To(vm => vm.VotedMembersCountSimpleString);
                set.Apply();
            });
        }
        
        public override void Bind(PublicationPOCO publication)
        {
            base.Bind(publication);
            
            // The loop runs over the rows, not the variants. With three variants, rows 0 to 2 are
            // filled and rows 3 and 4 are hidden; with seven variants, only the first five appear.
            for (int i = 0; i < this.PollItems.Count; i++)
            {
                if (i >= publication.VariantsItemsSource.Count)
                {
                    // Only the row container is hidden, so its inner views keep the state from an
                    // earlier item until the row is shown again.
                    this.PollItems[i].Item.Visibility = ViewStates.Gone;
                }
                else
                {
                    // Active toggles the count, count-view and percent views together. An inactive
                    // variant still shows its title and, if voted, its check mark.
                    if (publication.VariantsItemsSource[i].Active)
                    {
                        PollItems[i].VotedCountView.Visibility = ViewStates.Visible;
                        PollItems[i].VotedCountText.Visibility = ViewStates.Visible;
                        PollItems[i].Percent.Visibility = ViewStates.Visible;
                    }
                    else
                    {
                        PollItems[i].VotedCountView.Visibility = ViewStates.Gone;
                        PollItems[i].VotedCountText.Visibility = ViewStates.Gone;
                        PollItems[i].Percent.Visibility = ViewStates.Gone;
                    }

                    // The row is made visible explicitly because a recycled holder may have hidden
                    // it for an item with fewer variants.
                    this.PollItems[i].Item.Visibility = ViewStates.Visible;
                    this.PollItems[i].Name.Text = publication.VariantsItemsSource[i].Title;
                    this.PollItems[i].Percent.Text = publication.VariantsItemsSource[i].PercentString;
                    this.PollItems[i].VotedCountText.Text = publication.VariantsItemsSource[i].PersonCountString;
                    
                    // Both branches set the check image, so a recycled row never keeps the mark
                    // from a previous item.
                    if (publication.VariantsItemsSource[i].IsVoted)
                    {
                        this.SetIsVotedData(this.PollItems[i]);
                    }
                    else
                    {
                        this.SetIsNotVotedData(this.PollItems[i]);
                    }
                }
            }
        }
        
        private void SetIsVotedData(PollView pollView)
        {
            pollView.CheckImage.Visibility = ViewStates.Visible;
        }

        private void SetIsNotVotedData(PollView pollView)
        {
            pollView.CheckImage.Visibility = ViewStates.Gone;
        }
    }
}
