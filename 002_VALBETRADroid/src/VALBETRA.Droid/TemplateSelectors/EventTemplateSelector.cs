/*
 * Selects the row layout for publications in an event feed. A publication with a meeting gets a
 * meeting card; otherwise the layout follows the publication type.
 */
using System;
using VALBETRA.Core.Units.Publications.Enums;
using VALBETRA.Core.Units.Publications.Models.POCO;
using MvvmCross.DroidX.RecyclerView.ItemTemplates;

namespace VALBETRA.Droid.TemplateSelectors
{
    public class EventTemplateSelector : MvxTemplateSelector<PublicationPOCO>
    {
        public override int GetItemLayoutId(int fromViewType) => fromViewType;

        protected override int SelectItemViewType(PublicationPOCO publication)
        {
            // The Meeting check comes first, so a publication with a meeting uses the card
            // whatever its PublicationsType is.
            if (publication.Meeting != null)
                return Resource.Layout.viewholder_meeting_card;
            
            // Types other than VOTING and ANNOUNCEMENT throw ArgumentException instead of
            // returning a layout.
            return publication.PublicationsType switch
            {
                PublicationsType.VOTING => Resource.Layout.viewholder_survey,
                PublicationsType.ANNOUNCEMENT => Resource.Layout.viewholder_event,
                _ => throw new ArgumentException("Unknown message type to inflate layout")
            };
        }
    }
}
