/*
 * Messenger message carrying a privacy setting. Unlike the contact messages, its constructor takes
 * the payload before the sender.
 */
using MvvmCross.Plugin.Messenger;
using VALBETRA.Core.Units.ProfileInformation.Models.POCO;

namespace VALBETRA.Core.Units.ProfileInformation.Models.Messages
{
	public class UpdatePrivacyMessage : MvxMessage
	{
		public PrivacyPOCO Privacy { get; }

		public UpdatePrivacyMessage(PrivacyPOCO privacy, object sender) : base(sender)
		{
			Privacy = privacy;
		}
	}
}
