/*
 * Voting detail screen. On top of the base edit/delete toolbar menu, it binds the view model's
 * voting variants to a check mark on the chosen option, a status line whose trailing part uses a
 * medium typeface, and a voted-members count. Tapping any of the three option areas sends the
 * show-variant command with that area's own parameter. InflateViews runs before CreateBindings,
 * and both are started by the base class's one-time menu preparation, so the binding setters can
 * use the views already found.
 */
using AndroidX.ConstraintLayout.Widget;
using Android.App;
using Android.Content.PM;
using Android.Text;
using Android.Text.Style;
using Android.Views;
using Android.Widget;
using VALBETRA.Core.Units.Publications.Enums;
using VALBETRA.Core.ViewModels.Publications.OpenPublication;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using MvvmCross.Binding.BindingContext;
using View = Android.Views.View;

namespace VALBETRA.Droid.Views.Publications.OpenPublication
{
    [MvxActivityPresentation]
    [Activity(
        Label = "OpenPublicationsActivity",
        Theme = "@style/Valbetra.TransparentStatusActionBar",
        ScreenOrientation = ScreenOrientation.Portrait,
        ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation
    )]
    public class OpenedVotingActivity : BaseOpenPublicationActivity<OpenedVotingViewModel>
    {
        private ConstraintLayout _forConstraintLayout;
        private ConstraintLayout _againstConstraintLayout;
        private ConstraintLayout _ignoredConstraintLayout;
        private ImageView _ivCheckFor;
        private ImageView _ivCheckAgainst;
        private TextView _tvStatus;
        private TextView _tvVotesValue;
        private VoteValue _voteValue;
        /// <summary>
        /// Kept only so the bold-part setter can build the full status text, since setting it alone
        /// does not change the screen.
        /// </summary>
        private string _votingVerdictString;
        private string _votingVerdictBoldPartString;
        
        protected override int LayoutId => Resource.Layout.activity_opened_voting;

        protected override void OnCreate(Android.OS.Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            Toolbar.Visibility = ViewStates.Gone;
            ViewLayout.SetBackgroundResource(Resource.Drawable.opened_voting_background);
        }

        protected override void InflateViews()
        {
            // Calls the base first so the toolbar menu views are found before the base bindings
            // use them.
            base.InflateViews();
            
            _forConstraintLayout = FindViewById<ConstraintLayout>(Resource.Id.forConstraintLayout);
            _againstConstraintLayout = FindViewById<ConstraintLayout>(Resource.Id.againstConstraintLayout);
            _ignoredConstraintLayout = FindViewById<ConstraintLayout>(Resource.Id.ignoredConstraintLayout);
            
            _ivCheckFor = FindViewById<ImageView>(Resource.Id.ivCheckFor);
            _ivCheckAgainst = FindViewById<ImageView>(Resource.Id.ivCheckAgainst);
            
            _tvStatus = FindViewById<TextView>(Resource.Id.tvStatus);
            _tvVotesValue = FindViewById<TextView>(Resource.Id.tvVotesValue);
        }

        protected override void CreateBindings()
        {
            // The base set binds the toolbar menu against the base view model, and this second set
            // adds the voting bindings for the concrete view model.
            base.CreateBindings();
            var set = this.CreateBindingSet<OpenedVotingActivity, OpenedVotingViewModel>();

            set.Bind(this)
                .For(v => v.VoteValue)
                .To(vm => vm.VotingVariants.VoteValue);
            
            // The full verdict is declared before its bold part, so the bold-part setter reads the
            // full text that was last set.
            set.Bind(this)
                .For(v => v.VotingVerdictString)
                .To(vm => vm.VotingVariants.VotingVerdictString);
            
            set.Bind(this)
                .For(v => v.VotingVerdictBoldPartString)
                .To(vm => vm.VotingVariants.VotingVerdictBoldPartString);

            // No target property is named, so the count string goes to the TextView's default
            // binding property.
            set.Bind(_tvVotesValue)
               .To(vm => vm.VotingVariants.VotedMembersCountSimpleString);

            // The three option areas share one command and differ only in the parameter they pass:
            // 2, 3 and 0.
            set.Bind(_forConstraintLayout)
                .For("Click")
                .To(vm => vm.ShowPublicationVariantCommand)
                .CommandParameter(2);
            
            set.Bind(_againstConstraintLayout)
                .For("Click")
                .To(vm => vm.ShowPublicationVariantCommand)
                .CommandParameter(3);
            
            set.Bind(_ignoredConstraintLayout)
                .For("Click")
                .To(vm => vm.ShowPublicationVariantCommand)
                .CommandParameter(0);
            
            set.Apply();
        }
        
        #region Binding properties

        public VoteValue VoteValue
        {
            get => _voteValue;
            set
            {
                // The value is stored first and the check marks are then refreshed, so the marks
                // follow every bound change.
                _voteValue = value;
                
                SetVotedVariant(value);
            }
        }

        public string VotingVerdictString
        {
            get => _votingVerdictString;
            set => _votingVerdictString = value;
        }

        public string VotingVerdictBoldPartString
        {
            get => _votingVerdictBoldPartString;
            set
            {
                _votingVerdictBoldPartString = value;
                
                // The span covers the last N characters of the full verdict, where N is the length
                // of the bold part. For example, a 20-character verdict with a 6-character bold
                // part gets the medium typeface from index 14 up to 20, with the end index
                // excluded.
                var statusVerdictSS = new SpannableString(VotingVerdictString);
                statusVerdictSS.SetSpan(
                    new TypefaceSpan("sans-serif-medium"), 
                    VotingVerdictString.Length - VotingVerdictBoldPartString.Length,
                    VotingVerdictString.Length, 
                    0);

                // The Spannable buffer type keeps the typeface span when the text is set.
                _tvStatus.SetText(statusVerdictSS, TextView.BufferType.Spannable);
            }
        }

        #endregion

        /// <summary>
        /// Shows at most one check mark. FOR shows only the for mark and AGAINST only the against
        /// mark, while UNDEFINED or any other value hides both, so the ignored option never gets a
        /// mark.
        /// </summary>
        private void SetVotedVariant(VoteValue value)
        {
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
                default:
                    _ivCheckFor.Visibility = ViewStates.Gone;
                    _ivCheckAgainst.Visibility = ViewStates.Gone;
                    break;
            }
        }
    }
}
