/*
 * Messenger message carrying one CounterPOCO in a readonly field set by the constructor, delivered
 * to subscribers of this message type.
 */
using MvvmCross.Plugin.Messenger;
using VALBETRA.Core.Units.Associations.Models.POCO.Counters;

namespace VALBETRA.Core.Units.Associations.Models.Messages.Counters
{
    public class ConfirmAdminRequestMessage : MvxMessage
    {
        public readonly CounterPOCO Counter;
        public ConfirmAdminRequestMessage(object sender, CounterPOCO counter) : base(sender) {
            Counter = counter;
        }
    }
}
