/*
 * Bindable poll-variant row. It takes its title from a Variant, and
 * PublicationPOCO.UpdatePollAnswer fills in the vote results: answer count, percentage, whether
 * the current user chose it, and Active.
 */
using System;
using VALBETRA.Core.Resources;

namespace VALBETRA.Core.Units.Publications.Models.POCO
{
    public sealed class VariantPOCO : Common.Models.RangedCollectionPOCO<Variant>
    {
        public VariantPOCO() { }
        public VariantPOCO(Variant variant)
        {
            Variant = variant;
            Id = variant.Id;
            Title = variant.Title;
        }

        public override string Id { get; set; }

        public Variant Variant
        {
            get;
            set;
        }


        private string _title;
        public string Title
        {
            get => _title;
            set => SetProperty(ref _title, value);
        }

        private bool _active;
        public bool Active
        {
            get => _active;
            set => SetProperty(ref _active, value);
        }

        private double _percentValue;
        public double PercentValue
        {
            get => _percentValue;
            set
            {
                SetProperty(ref _percentValue, value);
                // Rounds to two decimals, so 33.3333 becomes "33.33%". Until a percent is set the
                // text stays "0%".
                PercentString = $"{Math.Round(value, 2)}%";
            }
        }

        private string _percentString = "0%";
        public string PercentString
        {
            get => _percentString;
            set => SetProperty(ref _percentString, value);
        }

        private int _answersCount;
        public int AnswersCount
        {
            get => _answersCount;
            set
            {
                SetProperty(ref _answersCount, value);
                // PersonCountString depends on this count, so its change is raised here too.
                RaisePropertyChanged(nameof(PersonCountString));
            }
        }
        public string PersonCountString => $"{AnswersCount} {Translator.GetText("UsersShortString")}";

        private bool _isVoted;
        public bool IsVoted
        {
            get => _isVoted;
            set => SetProperty(ref _isVoted, value);
        }

        public override void Init(Variant variant)
        {
            Variant = variant;
            Id = variant.Id;
            Title = variant.Title;
        }

        /// <summary>
        /// Only the title is compared, so a variant whose other fields differ still counts as
        /// unchanged.
        /// </summary>
        public override bool NeedUpdate(Variant t)
        {
            return Title != t.Title;
        }

        public override bool Equals(Variant variant)
        {
            return Id == variant.Id;
        }
    }
}
