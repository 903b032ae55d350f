/*
 * Messenger message carrying one CounterPOCO in a readonly field, set once by the constructor
 * along with the sender.
 */
using MvvmCross.Plugin.Messenger;
using VALBETRA.Core.Units.Associations.Models.POCO.Counters;

namespace VALBETRA.Core.Units.Associations.Models.Messages.Counters
{
    public class OpenCounterMessage : MvxMessage
    {
        public readonly CounterPOCO Counter;
        public OpenCounterMessage(object sender, CounterPOCO counter) : base(sender) {
            Counter = counter;
        }
    }
}
