/*
 * Messenger message carrying a user-apartment id and an approve flag, both set by the constructor
 * and both keeping public setters.
 */
using MvvmCross.Plugin.Messenger;

namespace VALBETRA.Core.Units.Associations.Models.Messages
{
    public class ApproveInviteMessage : MvxMessage
    {
        public string UserApartmentId { get; set; }
        public bool Approve { get; set; }

        public ApproveInviteMessage(object sender, string userApartmentId, bool approve) : base(sender)
        {
            UserApartmentId = userApartmentId;
            Approve = approve;
        }
    }
}
