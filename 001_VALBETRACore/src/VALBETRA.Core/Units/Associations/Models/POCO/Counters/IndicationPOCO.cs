/*
 * Bindable view state for one zone's reading of a counter, built from an IndicationValue and its
 * IndicationInfo and turned back into an IndicationValue when the user submits a new end value.
 * The constructor copies start, end and consumption, derives zone name and titles from the zone
 * number and the total zone count, and creates an IndicationPhotoPOCO whose flags follow
 * canSetIndication and whether a photo exists. ToIndicationValue checks the edited CurrentValue
 * against StartValue and takes the photo link from that IndicationPhotoPOCO.
 */
using System;
using System.Globalization;
using Extend;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Units.Associations.Enums.Counters;
using VALBETRA.Core.Units.Associations.Extensions;
using VALBETRA.Core.Units.Associations.Models.Counters;

namespace VALBETRA.Core.Units.Associations.Models.POCO.Counters
{
    public class IndicationPOCO : MvvmCross.ViewModels.MvxNotifyPropertyChanged
    {
        public double StartValue { get; set; }
        public double EndValue { get; set; }
        public string StartValueTitle { get; set; }
        public string EndValueTitle { get; set; }
        public int ZoneNumber { get; set; }
        public string ZoneName { get; set; }
        public string Consumed { get; set; }
        public double ConsumedValue { get; set; }
        public string Unit { get; set; }
        public int DecimalDigits { get; set; }
        public bool IsSingleIndication { get; set; }
        public bool CanSetIndication { get; set; }
        public DateTime Period { get; set; }
        public IndicationPhotoPOCO IndicationPhoto { get; set; }

        private string _currentValue;

        public string CurrentValue
        {
            get => _currentValue;
            // Commas become dots on every assignment, so text typed with a decimal comma still
            // parses under the invariant culture in ToIndicationValue; for example "130,5" is
            // stored as "130.5".
            set => SetProperty(ref _currentValue, value.Replace(',', '.'));
        }

        public IndicationPOCO() { }

        public IndicationPOCO(int zoneNumber, IndicationValue indication, IndicationInfo indicationInfo, ResourceUnit unit, IndicationType indicationType, int counterPrecision, bool canSetIndication = false, bool isPhotoRequired = false)
        {
            ZoneNumber = zoneNumber;
            CanSetIndication = canSetIndication;

            // The zone name and both titles depend on how many zones the reading has, not only on
            // zoneNumber.
            ZoneName = zoneNumber.GetZoneName(indicationInfo.Indications.Count);
            StartValueTitle = zoneNumber.GetZoneStartValueTitle(indicationInfo.Indications.Count, indicationType);
            EndValueTitle = zoneNumber.GetZoneEndValueTitle(indicationInfo.Indications.Count, indicationType);

            // Seeding the editable value with End formatted invariantly keeps a dot separator,
            // matching the invariant parse in ToIndicationValue.
            CurrentValue = indication.End.ToString(CultureInfo.InvariantCulture.NumberFormat);
            StartValue = indication.Start;
            EndValue = indication.End;

            Unit = unit.Name;

            ConsumedValue = indication.Consumed;
            // Unit is assigned just above, before this call, because the consumed text is built
            // with it.
            Consumed = indication.Consumed.GetConsumedString(indicationType, indicationInfo.Period, Unit);
            Period = indicationInfo.Period;

            // A reading with exactly one zone is flagged as single; two or more zones leave this
            // false.
            IsSingleIndication = indicationInfo.Indications.Count == 1;

            DecimalDigits = counterPrecision;

            // Add and delete are exclusive: with canSetIndication true, an existing photo enables
            // only delete and a missing one only add; with it false, both stay off.
            IndicationPhoto = new IndicationPhotoPOCO
            {
                IsPhotoRequired = isPhotoRequired,
                ImageUrl = indication.Photo,
                CanAddPhoto = canSetIndication && indication.Photo.IsNullOrEmpty(),
                CanDeletePhoto = canSetIndication && !indication.Photo.IsNullOrEmpty()
            };
        }

        /// <summary>
        /// Reports failure through an unsuccessful TryResult instead of throwing; on success only
        /// End and Photo are set in the new IndicationValue.
        /// </summary>
        public TryResult<IndicationValue> ToIndicationValue()
        {
            if (!double.TryParse(CurrentValue, NumberStyles.Any, CultureInfo.InvariantCulture, out double end))
            {
                return TryResult.Unsucceed<IndicationValue>();
            }

            // A reading below the start value is rejected; with StartValue 120.5, "118" fails
            // while "120.5" passes, since equality is allowed.
            if (end < StartValue)
            {
                return TryResult.Unsucceed<IndicationValue>();
            }

            // A photo whose upload ended in error is dropped, so its local file path is never sent
            // as the photo link.
            var result = new IndicationValue
            {
                End = end,
                Photo = IndicationPhoto.IsError ? null : IndicationPhoto.ImageUrl
            };

            return TryResult.Create(true, result);
        }
    }
}
