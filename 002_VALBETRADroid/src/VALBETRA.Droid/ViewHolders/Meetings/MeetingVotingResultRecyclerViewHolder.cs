/*
 * Fills a meeting voting result row with a ring chart of the for, against and not-voted shares,
 * the question title with an optional details view, and an accepted or not-accepted badge. The
 * constructor caches the child views and defers binding. CreateBindings then pushes
 * MeetingVotingResultItemPOCO values into the four public properties, whose setters update the
 * views directly. Title and Description both call SetDetailsVisibility, which waits for the
 * title's layout before deciding.
 */
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using VALBETRA.Core.Resources;
using VALBETRA.Core.Units.Associations.Models.Meeting;
using VALBETRA.Core.Units.Associations.Models.POCO.Meeting;
using VALBETRA.Droid.Extensions;
using MvvmCross.Binding.BindingContext;
using MvvmCross.DroidX.RecyclerView;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using OxyPlot;
using OxyPlot.Series;
using OxyPlot.Xamarin.Android;

namespace VALBETRA.Droid.ViewHolders.Meetings
{
    public class MeetingVotingResultRecyclerViewHolder : MvxRecyclerViewHolder
    {
        private readonly TextView _tvTitle;
        private readonly TextView _details;
        private readonly PlotView _plotView;
        private readonly AppCompatImageView _ivAccepted;
        private readonly TextView _tvAccepted;
        
        /// <summary>
        /// Backing fields hold the last bound values. Each setter stores its value before touching
        /// views, so the getters and the posted visibility check read current data.
        /// </summary>
        private VoteResultPercentage _percentage;
        private string _title;
        private string _description;
        private bool _accepted;
        
        public MeetingVotingResultRecyclerViewHolder(View itemView, IMvxAndroidBindingContext context) : base(itemView, context)
        {
            _plotView = itemView.FindViewById<PlotView>(Resource.Id.plotView);
            _tvTitle = itemView.FindViewById<TextView>(Resource.Id.tvTitle);
            _details = itemView.FindViewById<TextView>(Resource.Id.details);
            _ivAccepted = itemView.FindViewById<AppCompatImageView>(Resource.Id.ivAccepted);
            _tvAccepted = itemView.FindViewById<TextView>(Resource.Id.tvAccepted);

            // DelayBind runs CreateBindings once the binding context has a data context, so the
            // bindings attach to the row's item.
            context.DelayBind(CreateBindings);
        }

        public VoteResultPercentage Percentage
        {
            get => _percentage;
            set
            {
                _percentage = value;

                // A null percentage clears the chart model, so a recycled row does not keep the
                // previous item's chart.
                if (value == null)
                {
                    _plotView.Model = null;
                    return;
                }

                var model = new PlotModel
                {
                    PlotType = PlotType.XY
                };

                // InnerDiameter 0.8 turns the pie into a ring whose hole is 80% of the diameter.
                // StartAngle -90 rotates the start by a quarter turn. The empty label format and
                // zero tick lengths hide labels and leader lines, and the 5-unit stroke draws
                // borders between slices.
                var series1 = new PieSeries
                {
                    StrokeThickness = 5.0,
                    Stroke = OxyColor.FromRgb(
                        Sixth.Resources.Colors.refactor_willReviewColor.GetColorFromResources().R,
                        Sixth.Resources.Colors.refactor_willReviewColor.GetColorFromResources().G,
                        Sixth.Resources.Colors.refactor_willReviewColor.GetColorFromResources().B),
                    AngleSpan = 360,
                    StartAngle = -90,
                    InnerDiameter = 0.8,
                    OutsideLabelFormat = "",
                    TickHorizontalLength = 0,
                    TickRadialLength = 0
                };
                
                // Any non-zero share below 3 is drawn as 3 so a tiny slice stays visible, while 0
                // stays 0 and draws nothing. Example: For 1, Against 60 and NotVoted 39 become
                // slices 3, 60 and 39. The pie divides by their total of 102, so the shown
                // proportions shift slightly.
                series1.Slices.Add(new PieSlice("", value.ForResultPercent < 3 && value.ForResultPercent != 0 ? 3 : value.ForResultPercent)
                {
                    Fill = OxyColor.FromRgb(
                        Sixth.Resources.Colors.GreenColor.GetColorFromResources().R,
                        Sixth.Resources.Colors.GreenColor.GetColorFromResources().G,
                        Sixth.Resources.Colors.GreenColor.GetColorFromResources().B)
                });
                series1.Slices.Add(new PieSlice("", value.AgainstResultPercent < 3 && value.AgainstResultPercent != 0 ? 3 : value.AgainstResultPercent)
                {
                    Fill = OxyColor.FromRgb(
                        Sixth.Resources.Colors.redColor.GetColorFromResources().R,
                        Sixth.Resources.Colors.redColor.GetColorFromResources().G,
                        Sixth.Resources.Colors.redColor.GetColorFromResources().B)
                });
                // Slices are added as for, against, then not voted, and they follow each other
                // around the ring in that order from StartAngle.
                series1.Slices.Add(new PieSlice("", value.NotVotedResultPercent < 3 && value.NotVotedResultPercent != 0 ? 3 : value.NotVotedResultPercent)
                {
                    Fill = OxyColor.FromRgb(
                        Sixth.Resources.Colors.refactor_willNotReviewColor.GetColorFromResources().R, 
                        Sixth.Resources.Colors.refactor_willNotReviewColor.GetColorFromResources().G, 
                        Sixth.Resources.Colors.refactor_willNotReviewColor.GetColorFromResources().B)
                });

                model.Series.Add(series1);

                // A new model is built and assigned on every change instead of mutating the old
                // one.
                _plotView.Model = model;
            }
        }

        public string Title
        {
            get => _title;
            set
            {
                _title = value;
                // The text is set before SetDetailsVisibility, so the posted check measures the
                // new title.
                _tvTitle.Text = value;
                SetDetailsVisibility();
            }
        }

        public string Description
        {
            get => _description;
            set
            {
                _description = value;
                SetDetailsVisibility();
            }
        }
        
        public bool Accepted
        {
            get => _accepted;
            set
            {
                _accepted = value;
                // Both branches set the icon and the translated label, so a recycled row never
                // keeps the previous state.
                if (value)
                {
                    _ivAccepted.SetImageResource(Resource.Drawable.ic_voting_acceptet_on);
                    _tvAccepted.Text = Translator.GetText("Meeting.VotingResult.Accepted");
                }
                else
                {
                    _ivAccepted.SetImageResource(Resource.Drawable.ic_voting_acceptet_off);
                    _tvAccepted.Text = Translator.GetText("Meeting.VotingResult.NotAccepted");
                }
            }
        }

        private void SetDetailsVisibility()
        {
            // Posting to the title view defers the check until after layout, when Layout and
            // LineCount reflect the new text; read synchronously, Layout could still be null or
            // stale.
            _tvTitle.Post(() =>
            {
                // Because && binds tighter than ||, a non-empty Description alone is enough.
                // Example: with no description, a 5-line title gives Visible and a 4-line title
                // gives Gone.
                _details.Visibility = !string.IsNullOrEmpty(Description) || _tvTitle?.Layout?.Text != null && _tvTitle.Layout.LineCount > 4 
                    ? ViewStates.Visible 
                    : ViewStates.Gone;
            });
        }

        private void CreateBindings()
        {
            // Binds each view property to the same-named item property. Apply must run after all
            // Bind calls to activate them.
            var set = this.CreateBindingSet<MeetingVotingResultRecyclerViewHolder, MeetingVotingResultItemPOCO>();
            set.Bind(this).For(v => v.Percentage).To(vm => vm.Percentage);
            set.Bind(this).For(v => v.Title).To(vm => vm.Title);
            set.Bind(this).For(v => v.Description).To(vm => vm.Description);
            set.Bind(this).For(v => v.Accepted).To(vm => vm.Accepted);
            set.Apply();
        }
    }
}
