/*
 * Messenger message carrying a CounterPOCO and an Expand flag, both readonly, so one message type
 * serves both the true and the false case.
 */
using MvvmCross.Plugin.Messenger;
using VALBETRA.Core.Units.Associations.Models.POCO.Counters;

namespace VALBETRA.Core.Units.Associations.Models.Messages.Counters
{
    public class ExpandAdminRequestMessage : MvxMessage
    {
        public readonly CounterPOCO Counter;
        public readonly bool Expand;

        public ExpandAdminRequestMessage(object sender, CounterPOCO counter, bool expand) : base(sender)
        {
            Counter = counter;
            Expand = expand;
        }
    }
}
