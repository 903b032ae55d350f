/*
 * MvvmCross message that carries a ShortVariantPOCO from a sender to subscribers of
 * DeleteVariantMessage. Variant has a public setter.
 */
using VALBETRA.Core.Units.Publications.Models.POCO;
using MvvmCross.Plugin.Messenger;
namespace VALBETRA.Core.Units.Publications.Models.Messages
{
    public class DeleteVariantMessage : MvxMessage
    {
        public ShortVariantPOCO Variant { get; set; }

        public DeleteVariantMessage(
          object sender,
          ShortVariantPOCO variant)
            : base(sender)
        {
            Variant = variant;
        }
    }
}
