/*
 * Bindable data for one vote option (for, against or abstained), holding the option ID from
 * AppSettings, a rounded percentage and a labeled person count.
 */
using System;
using VALBETRA.Core.Resources;
using VALBETRA.Core.Settings;
using VALBETRA.Core.Units.Publications.Enums;
using MvvmCross.ViewModels;

namespace VALBETRA.Core.Units.Publications.Models
{
    public class VotingVariantData : MvxNotifyPropertyChanged
    {
        public VotingVariantData(VoteValue value)
        {
            VoteValue = value;

            // Only the three listed values set Id; any other VoteValue leaves Id null.
            switch (value)
            {
                case VoteValue.ABSTAINED:
                    Id = AppSettings.VotingAbstainedVariantId;
                    break;
                case VoteValue.FOR:
                    Id = AppSettings.VotingForVariantId;
                    break;
                case VoteValue.AGAINST:
                    Id = AppSettings.VotingAgainstVariantId;
                    break;
            }
        }

        public string Id { get; set; }

        public VoteValue VoteValue { get; set; }

        private double _percent;
        public double Percent
        {
            get => _percent;
            // Rounds to two decimals before storing, e.g. 33.3333 becomes 33.33. Math.Round rounds
            // midpoints to even, so 0.125 becomes 0.12.
            set => SetProperty(ref _percent, Math.Round(value, 2));
        }

        public bool IsApartmentsVoting { get; set; }

        private string _personCount;
        public string PersonCount
        {
            get => _personCount;
            set
            {
                // IsApartmentsVoting is read when this setter runs, so set it before PersonCount.
                // Changing it afterwards does not relabel the text already stored.
                string abbreviation = IsApartmentsVoting
                                          ? Translator.GetText("AnyApartmentAbbreviationString")
                                          : Translator.GetText("UsersShortString");

                // Stores the label, not the bare value. Setting "5" stores "5", a space and the
                // translated abbreviation, and the getter returns that whole text.
                SetProperty(ref _personCount, $"{value} {abbreviation}");
            }
        }
    }
}
