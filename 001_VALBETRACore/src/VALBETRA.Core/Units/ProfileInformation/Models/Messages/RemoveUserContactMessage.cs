/*
 * Messenger message that a contact item publishes to ask subscribers to remove it. The contact
 * travels in the UserContactPoco field.
 */
using MvvmCross.Plugin.Messenger;
using VALBETRA.Core.Units.ProfileInformation.Models.POCO;

namespace VALBETRA.Core.Units.ProfileInformation.Models.Messages
{
	public class RemoveUserContactMessage : MvxMessage
	{
		public readonly UserContactPOCO UserContactPoco;

		public RemoveUserContactMessage(object sender, UserContactPOCO userContact) : base(sender)
		{
			UserContactPoco = userContact;
		}
	}
}
