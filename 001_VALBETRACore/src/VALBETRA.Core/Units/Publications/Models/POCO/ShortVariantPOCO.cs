/*
 * Row for an editable variant list. It keeps the source Variant, shows its title as Name, tracks
 * an editing flag and offers a command that publishes a DeleteVariantMessage carrying this row.
 * Rows match variants by Id.
 */
using VALBETRA.Core.Units.Publications.Models.Messages;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Plugin.Messenger;
using System.Windows.Input;

namespace VALBETRA.Core.Units.Publications.Models.POCO
{
    public sealed class ShortVariantPOCO : Common.Models.RangedCollectionPOCO<Variant>
    {
        public string _name;
        private bool _isEditing;

        /// <summary>
        /// Leaves Id, Name and Variant unset until Init or Update is called.
        /// </summary>
        public ShortVariantPOCO() {}
        public ShortVariantPOCO(Variant variant)
        {
            Init(variant);
        }

        public override string Id { get; set; }

        public string Name
        {
            get => _name;
            set => SetProperty(ref _name, value);
        }

        public Variant Variant
        {
            get;
            set;
        }

        public override void Init(Variant variant)
        {
            Id = variant.Id;
            Name = variant.Title;

            Variant = variant;
        }

        /// <summary>
        /// Always true, so every matched variant counts as changed.
        /// </summary>
        public override bool NeedUpdate(Variant variant)
        {
            return true;
        }

        public override bool Equals(Variant variant)
        {
            return Id == variant.Id;
        }

        /// <summary>
        /// Does the same copying as Init.
        /// </summary>
        public void Update(Variant variant)
        {
            Id = variant.Id;
            Name = variant.Title;

            Variant = variant;
        }

        public bool IsEdititng
        {
            get => _isEditing;
            set => SetProperty(ref _isEditing, value);
        }

        private MvxCommand _deleteVariantCommand;
        public ICommand DeleteVariantCommand =>
           _deleteVariantCommand ?? (_deleteVariantCommand = new MvxCommand(() =>
           {
               Mvx.IoCProvider.Resolve<IMvxMessenger>().Publish(new DeleteVariantMessage(this, this));
           }));
    }
}
