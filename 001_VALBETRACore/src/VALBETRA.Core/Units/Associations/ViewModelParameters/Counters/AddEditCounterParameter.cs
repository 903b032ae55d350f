/*
 * Holds an operation type, an apartment id, a counter and per-utility resource settings for adding
 * or editing a counter.
 */
using System.Collections.Generic;
using VALBETRA.Core.Common.Enums;
using VALBETRA.Core.Common.Interfaces;
using VALBETRA.Core.Units.Associations.Enums;
using VALBETRA.Core.Units.Associations.Helpers;
using VALBETRA.Core.Units.Associations.Models.Counters;

namespace VALBETRA.Core.Units.Associations.ViewModelParameters.Counters
{
    public class AddEditCounterParameter
    {
        public OperationType OperationType { get; set; }
        public string ApartmentId { get; set; }
        public Counter Counter { get; set; }
        /// <summary>
        /// Settings is a public field, not a property, and is keyed by UtilityType, so each utility
        /// has at most one entry.
        /// </summary>
        public Dictionary<UtilityType, ResourceSettings> Settings;
    }
}
