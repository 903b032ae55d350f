namespace VALBETRA.Core.Units.Associations.Enums
{
    /// <summary>
    /// What an association card shows as its cover: the loaded cover or a placeholder by kind.
    /// </summary>
    public enum AssociationCoverType
    {
        CoverLink,
        AddressPlaceholder,
        Demo,
        HousingCoopPlaceholder,
        PrivateSectorPlaceholder,
        GarageCoopPlaceholder
    }
}
