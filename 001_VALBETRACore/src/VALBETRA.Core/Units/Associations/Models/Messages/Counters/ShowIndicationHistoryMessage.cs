/*
 * Messenger message carrying one CounterPOCO in a readonly field; the class name has an extra "s"
 * compared with its file name.
 */
using MvvmCross.Plugin.Messenger;
using VALBETRA.Core.Units.Associations.Models.POCO.Counters;

namespace VALBETRA.Core.Units.Associations.Models.Messages.Counters
{
    public class ShowIndicationsHistoryMessage : MvxMessage
    {
        public readonly CounterPOCO Counter;
        public ShowIndicationsHistoryMessage(object sender, CounterPOCO counter) : base(sender) {
            Counter = counter;
        }
    }
}
