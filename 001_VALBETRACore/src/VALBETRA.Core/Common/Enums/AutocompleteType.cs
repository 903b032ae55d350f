namespace VALBETRA.Core.Common.Enums
{
    // Тэги для Enum, чтобы при нажатии на элемент автокомплита, мы понимали, к какому виду элементов он принадлежит
    public enum AutocompleteType
    {
        City,
        Association,
        Street,
        HouseNumber,
        ApartmentNumber,
        GarageCoopName,
        GarageNumber,
        /// <summary>
        /// AutocompleteComparer handles this member specially: items of this type are not compared
        /// by title.
        /// </summary>
        UserStatus,
        PrivateSectorStreet,
        PrivateSectorHouseNumber,
        TransportBrand,
        TransportModel,
        TransportColor,
        TaskApartment,
        TaskBuilding,
        TaskResponsibleUser
    }
}
