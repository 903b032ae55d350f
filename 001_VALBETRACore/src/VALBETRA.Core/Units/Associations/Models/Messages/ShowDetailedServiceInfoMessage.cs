/*
 * Messenger message carrying a ServicePOCO and a company id string in public mutable fields, both
 * copied from the constructor arguments.
 */
using MvvmCross.Plugin.Messenger;
using VALBETRA.Core.Units.Associations.Models.POCO;

namespace VALBETRA.Core.Units.Associations.Models.Messages
{
    public class ShowDetailedServiceInfoMessage : MvxMessage
    {
        public ServicePOCO Service;
        public string CompanyId;

        public ShowDetailedServiceInfoMessage(object sender, ServicePOCO service, string companyId) : base(sender)
        {
            Service = service;
            CompanyId = companyId;
        }
    }
}
