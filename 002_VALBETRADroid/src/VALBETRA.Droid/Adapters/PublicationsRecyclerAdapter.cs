/*
 * Picks one of four view types per publication, with an attached meeting taking precedence over
 * the publication's type. It then creates the layout and holder for each type and, after MvvmCross
 * binding, hands the publication to the holder's Bind. Poll and voting share the survey layout but
 * use different holders.
 */
using Android.Views;
using AndroidX.RecyclerView.Widget;
using VALBETRA.Core.Units.Publications.Enums;
using VALBETRA.Core.Units.Publications.Models.POCO;
using VALBETRA.Droid.ViewHolders.Publications;
using MvvmCross.DroidX.RecyclerView;
using MvvmCross.Platforms.Android.Binding.BindingContext;

namespace VALBETRA.Droid.Adapters
{
    /// <summary>
    /// The publications feed: a meeting in its card, an announcement or a discussion with its photos
    /// (viewholder_event), a poll with its variants and a voting with the user's vote (viewholder_survey),
    /// each filled by its view holder.
    /// </summary>
    public class PublicationsRecyclerAdapter : MvxRecyclerAdapter
    {
        /// <summary>
        /// These numbers are local to this adapter and only need to be distinct. OnCreateViewHolder
        /// maps them to layouts.
        /// </summary>
        private const int MeetingViewType = 0;
        private const int AnnouncementViewType = 1;
        private const int PollViewType = 2;
        private const int VotingViewType = 3;

        public override int GetItemViewType(int position)
        {
            // A direct cast, so every item must be a PublicationPOCO or this throws
            // InvalidCastException.
            var publication = (PublicationPOCO)GetItem(position);
            // A publication with a meeting attached is shown as a meeting card, whatever its
            // PublicationsType.
            if (publication.Meeting != null)
                return MeetingViewType;

            // Every type other than POLL and VOTING uses the announcement view with its photos.
            return publication.PublicationsType switch
            {
                PublicationsType.POLL => PollViewType,
                PublicationsType.VOTING => VotingViewType,
                _ => AnnouncementViewType
            };
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            var itemBindingContext = new MvxAndroidBindingContext(parent.Context, BindingContext?.LayoutInflaterHolder);

            switch (viewType)
            {
                case PollViewType:
                    return new PollViewHolder(itemBindingContext.BindingInflate(Resource.Layout.viewholder_survey, parent, false), itemBindingContext);
                case VotingViewType:
                    return new VotingViewHolder(itemBindingContext.BindingInflate(Resource.Layout.viewholder_survey, parent, false), itemBindingContext);
                case AnnouncementViewType:
                    return new DiscussionAnnouncementViewHolder(itemBindingContext.BindingInflate(Resource.Layout.viewholder_event, parent, false), itemBindingContext);
                // The default branch covers MeetingViewType. Its card uses the plain MvvmCross
                // holder, so the Bind step below skips meetings and the card relies on its layout
                // bindings alone.
                default:
                    return new MvxRecyclerViewHolder(itemBindingContext.BindingInflate(Resource.Layout.viewholder_meeting_card, parent, false), itemBindingContext);
            }
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            // Base binding sets the data context before the holder's own Bind fills the row.
            base.OnBindViewHolder(holder, position);

            if (holder is BasePublicationViewHolder publicationViewHolder && GetItem(position) is PublicationPOCO publication)
                publicationViewHolder.Bind(publication);
        }
    }
}
