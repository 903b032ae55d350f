/*
 * Messenger message carrying an application id and an approval decision, held in readonly fields
 * fixed by the constructor.
 */
using MvvmCross.Plugin.Messenger;

namespace VALBETRA.Core.Units.Associations.Models.Messages
{
    public class ApproveTenantMessage : MvxMessage
    {
        public readonly string ApplicationId;
        public readonly bool IsApproved;

        public ApproveTenantMessage(object sender, string applicationId, bool isApproved) : base(sender)
        {
            ApplicationId = applicationId;
            IsApproved = isApproved;
        }
    }
}
