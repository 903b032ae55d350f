/*
 * Holds a start and an end DateTime. Nothing checks that StartDate comes before EndDate.
 */
using System;

namespace VALBETRA.Core.Units.Associations.ViewModelParameters.Finances
{
    public class PeriodParameter
    {
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
    }
}
