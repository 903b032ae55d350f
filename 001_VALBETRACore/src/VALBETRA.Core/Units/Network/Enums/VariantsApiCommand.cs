namespace VALBETRA.Core.Units.Network.Enums
{
    public enum VariantsApiCommand
    {
        AddPublicationVariant,

        DeletePublicationVariant,

        EditPublicationVariant
    }
}
