/*
 * Shows one meeting agenda entry in a RecyclerView row: a title and a details text view whose
 * visibility depends on the bound data. Delayed binding pushes the AgendaPOCO Title and
 * Description into the two properties, and each setter reruns the visibility check. Details are
 * shown when a description exists or when the title wraps past four lines, and hidden otherwise.
 */
using Android.Views;
using Android.Widget;
using VALBETRA.Core.Units.Associations.Models.POCO.Meeting;
using MvvmCross.Binding.BindingContext;
using MvvmCross.DroidX.RecyclerView;
using MvvmCross.Platforms.Android.Binding.BindingContext;

namespace VALBETRA.Droid.ViewHolders.Meetings
{
    public class MeetingQuestionsRecyclerViewRecyclerViewHolder : MvxRecyclerViewHolder
    {
        private readonly TextView _tvTitle;
        private readonly TextView _details;

        private string _title;
        public string Title
        {
            get => _title; set
            {
                // The text is assigned before the visibility check because the check reads the
                // title's line count, which depends on the new text.
                _title = value;
                _tvTitle.Text = value;
                SetDetailsVisibility();
            }
        }

        private string _description;
        public string Description { get => _description; set { _description = value; SetDetailsVisibility(); } }

        public MeetingQuestionsRecyclerViewRecyclerViewHolder(View itemView, IMvxAndroidBindingContext context) : base(itemView, context)
        {
            _tvTitle = itemView.FindViewById<TextView>(Resource.Id.tvTitle);
            _details = itemView.FindViewById<TextView>(Resource.Id.tvDetails);

            // If either view is missing from the layout, the constructor returns before binding is
            // set up, so the properties are never fed by binding.
            if (_tvTitle == null || _details == null)
                return;

            context.DelayBind(BindView);
        }
        private void SetDetailsVisibility()
        {
            // Posting queues the check on the title view until after layout, so Layout and
            // LineCount reflect the new text rather than the previous row's.
            _tvTitle.Post(() => 
            {
                if (!string.IsNullOrEmpty(Description))
                {
                    _details.Visibility = ViewStates.Visible;
                    return;
                }

                // An unbuilt title layout gives no line count, so details stay hidden.
                if(_tvTitle?.Layout?.Text == null)
                {
                    _details.Visibility = ViewStates.Gone;
                    return;
                }

                // Example: a title that wraps to 5 lines shows details even with an empty
                // description, while one that wraps to 4 lines hides them.
                if (_tvTitle.Layout.LineCount > 4)
                    _details.Visibility = ViewStates.Visible;
                else
                    _details.Visibility = ViewStates.Gone;
            });
        }

        private void BindView()
        {
            var set = this.CreateBindingSet<MeetingQuestionsRecyclerViewRecyclerViewHolder, AgendaPOCO>();

            set.Bind(this).For(v => v.Title).To(vm => vm.Title);
            set.Bind(this).For(v => v.Description).To(vm => vm.Description);

            set.Apply();
        }

    }
}
