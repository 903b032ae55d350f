/*
 * Renders a for/against voting publication. Bind copies the vote value and the verdict strings
 * from VotingVariants into properties whose setters update the views. The VoteValue setter toggles
 * two check marks through SetVotedVariant. The bold-part setter rebuilds the status text, with its
 * trailing part in a medium font. The voted-members count is bound separately through MvvmCross.
 */
using Android.Graphics;
using Android.Views;
using Android.Widget;
using VALBETRA.Core.Units.Publications.Enums;
using VALBETRA.Core.Units.Publications.Models.POCO;
using VALBETRA.Droid.CustomControls;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using Plugin.CurrentActivity;

namespace VALBETRA.Droid.ViewHolders.Publications
{
    public class VotingViewHolder : BasePublicationViewHolder
    {
        private readonly ImageView _ivCheckFor;
        private readonly ImageView _ivCheckAgainst;
        private readonly TextView _tvStatus;
        private TextView _tvVotesValue;

        private string _votingVerdictString;
        private string _votingVerdictBoldPartString;
        private VoteValue _voteValue;
        
        public VotingViewHolder(View itemView, IMvxAndroidBindingContext context) : base(itemView, context)
        {
            _ivCheckFor = itemView.FindViewById<ImageView>(Resource.Id.iv_check_for);
            _ivCheckAgainst = itemView.FindViewById<ImageView>(Resource.Id.iv_check_against);
            _tvStatus = itemView.FindViewById<TextView>(Resource.Id.tv_voting_message);
            _tvVotesValue = itemView.FindViewById<TextView>(Resource.Id.tv_targeting_voted_value);

            this.DelayBind(() =>
            {
                var set = this.CreateBindingSet<VotingViewHolder, PublicationPOCO>();
                set.Bind(_tvVotesValue).To(vm => vm.VotingVariants.VotedMembersCountSimpleString);
                set.Apply();
            });
        }
        
        public override void Bind(PublicationPOCO publication)
        {
            base.Bind(publication);
            // VotingVerdictString must be assigned before VotingVerdictBoldPartString, because the
            // latter's setter reads it to build the status text. Swapping the two would render the
            // previous item's verdict.
            VoteValue = publication.VotingVariants.VoteValue;
            VotingVerdictString = publication.VotingVariants.VotingVerdictString;
            VotingVerdictBoldPartString = publication.VotingVariants.VotingVerdictBoldPartString;
        }

        public string VotingVerdictString
        {
            get
            {
                return this._votingVerdictString;
            }
            // Only stores the value. The status text is rebuilt only when the bold part is
            // assigned.
            set
            {
                this._votingVerdictString = value;
            }
        }

        
        public string VotingVerdictBoldPartString
        {
            get
            {
                return _votingVerdictBoldPartString;
            }
            set
            {
                _votingVerdictBoldPartString = value;

                // Create a SpannableString with the desired text and span
                var spannable = new Android.Text.SpannableString(VotingVerdictString);
                // The span covers the last characters of the verdict, as many as the bold part
                // has. For example, a verdict of 20 characters and a bold part of 8 style indexes
                // 12 to 20.
                spannable.SetSpan(
                    new Android.Text.Style.TypefaceSpan("sans-serif-medium"), // Medium font
                    VotingVerdictString.Length - VotingVerdictBoldPartString.Length, // Start index for the bold part
                    VotingVerdictString.Length, // End index for the bold part
                    0
                );

                // Set the spannable text to the TextView along with the buffer type
                _tvStatus.SetText(spannable, TextView.BufferType.Spannable);
            }
        }
        
        public VoteValue VoteValue
        {
            get { return this._voteValue; }
            // The check marks are updated on every assignment, even when the value is unchanged.
            set
            {
                this._voteValue = value;
                this.SetVotedVariant(value);
            }
        }
        
        private void SetVotedVariant(VoteValue value)
        {
            // UNDEFINED and ABSTAINED both hide both marks. A value outside these four cases
            // leaves the marks as they were.
            switch (value)
            {
                case VoteValue.UNDEFINED:
                    _ivCheckFor.Visibility = ViewStates.Gone;
                    _ivCheckAgainst.Visibility = ViewStates.Gone;
                    break;
                case VoteValue.FOR:
                    _ivCheckFor.Visibility = ViewStates.Visible;
                    _ivCheckAgainst.Visibility = ViewStates.Gone;
                    break;
                case VoteValue.AGAINST:
                    _ivCheckAgainst.Visibility = ViewStates.Visible;
                    _ivCheckFor.Visibility = ViewStates.Gone;
                    break;
                case VoteValue.ABSTAINED:
                    _ivCheckFor.Visibility = ViewStates.Gone;
                    _ivCheckAgainst.Visibility = ViewStates.Gone;
                    break;
            }
        }
    }
}
