using System.Collections.Generic;

namespace VALBETRA.Core.Units.Associations.Models.Utilities
{
    /// <summary>
    /// A line of a payment summary: a name with its amount, or with the lines under it.
    /// </summary>
    public class SimplePayDetails
    {
        public string Name { get; set; }

        public double Amount { get; set; }

        public List<SimplePayDetails> Details { get; set; }
    }
}
