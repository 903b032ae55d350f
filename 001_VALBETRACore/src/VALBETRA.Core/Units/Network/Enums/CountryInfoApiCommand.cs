namespace VALBETRA.Core.Units.Network.Enums
{
    public enum CountryInfoApiCommand
    {
        GetCountryInfo
    }
}
