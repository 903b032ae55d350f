/*
 * Builds a read-only consumption summary from an IndicationInfo: a period label, the unit name,
 * the total consumed, and one IndicationPOCO row per indication, ordered by key.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using VALBETRA.Core.Units.Associations.Enums.Counters;
using VALBETRA.Core.Units.Associations.Extensions;
using VALBETRA.Core.Units.Associations.Models.Counters;

namespace VALBETRA.Core.Units.Associations.Models.POCO.Counters
{
    public class ConsumptionPOCO
    {
        public string LastIndicationDate { get; set; }
        public string Unit { get; set; }
        public string Consumed { get; set; }
        public List<IndicationPOCO> Indications { get; set; }

        public ConsumptionPOCO(IndicationInfo indicationInfo, ResourceUnit unit)
        {
            LastIndicationDate = CounterExtensions.GetIndicationsPeriod(indicationInfo.Period);
            Unit = unit.Name;
            // The invariant culture keeps the decimal separator a dot whatever the device locale.
            // An empty Indications collection gives "0".
            Consumed = indicationInfo.Indications.Sum(x => x.Value.Consumed).ToString(CultureInfo.InvariantCulture);
            // Each row is built as a Consumption-type indication with precision 0.
            Indications = indicationInfo.Indications.OrderBy(x => x.Key)
                .Select(x => new IndicationPOCO(x.Key, x.Value, indicationInfo, unit, IndicationType.Consumption, 0, false, false)).ToList();
        }
    }
}
