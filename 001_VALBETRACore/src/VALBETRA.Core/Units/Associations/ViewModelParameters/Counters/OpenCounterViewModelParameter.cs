/*
 * Carries a counter, a flag for showing its indication history, and a ResourceSettings dictionary
 * holding at most one entry per UtilityType key.
 */
using System.Collections.Generic;
using VALBETRA.Core.Units.Associations.Enums;
using VALBETRA.Core.Units.Associations.Models.Counters;

namespace VALBETRA.Core.Units.Associations.ViewModelParameters.Counters
{
    public class OpenCounterViewModelParameter
    {
        public Counter Counter { get; set; }
        public bool ShowIndicationHistory { get; set; }

        public Dictionary<UtilityType, ResourceSettings> Settings;
    }
}
