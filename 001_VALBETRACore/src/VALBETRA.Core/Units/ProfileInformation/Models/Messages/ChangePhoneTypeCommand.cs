/*
 * Messenger message that a contact item publishes to ask for its phone type to be changed. It
 * carries the contact itself.
 */
using MvvmCross.Plugin.Messenger;
using VALBETRA.Core.Units.ProfileInformation.Models.POCO;

namespace VALBETRA.Core.Units.ProfileInformation.Models.Messages
{
	public class ChangePhoneTypeCommand : MvxMessage
	{
		public readonly UserContactPOCO UserContactPoco;

		public ChangePhoneTypeCommand(object sender, UserContactPOCO userContact) : base(sender)
		{
			UserContactPoco = userContact;
		}
	}
}
