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
    /// The publications feed: each publication in the layout of its type (announcements and discussions with their
    /// photos, polls with their variants, votings with the user's vote), filled by its view holder.
    /// </summary>
    public class PublicationsRecyclerAdapter : MvxRecyclerAdapter
    {
        public override int GetItemViewType(int position)
        {
            if (GetItem(position) is PublicationPOCO publication)
            {
                return publication.PublicationsType switch
                {
                    PublicationsType.POLL => Resource.Layout.item_publication_poll,
                    PublicationsType.VOTING => Resource.Layout.item_publication_voting,
                    _ => Resource.Layout.item_publication_discussion_announcement
                };
            }

            return base.GetItemViewType(position);
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            var itemBindingContext = new MvxAndroidBindingContext(parent.Context, BindingContext?.LayoutInflaterHolder);
            var itemView = itemBindingContext.BindingInflate(viewType, parent, false);

            if (viewType == Resource.Layout.item_publication_poll)
                return new PollViewHolder(itemView, itemBindingContext);
            if (viewType == Resource.Layout.item_publication_voting)
                return new VotingViewHolder(itemView, itemBindingContext);
            if (viewType == Resource.Layout.item_publication_discussion_announcement)
                return new DiscussionAnnouncementViewHolder(itemView, itemBindingContext);

            return new MvxRecyclerViewHolder(itemView, itemBindingContext);
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            base.OnBindViewHolder(holder, position);

            if (holder is BasePublicationViewHolder publicationViewHolder && GetItem(position) is PublicationPOCO publication)
                publicationViewHolder.Bind(publication);
        }
    }
}
