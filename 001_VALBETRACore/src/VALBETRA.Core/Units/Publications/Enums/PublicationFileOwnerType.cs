/*
 * Owner of a publication file, either the publication or a variant.
 */
namespace VALBETRA.Core.Units.Publications.Enums
{
    public enum PublicationFileOwnerType
    {
        Publication,
        Variant
    }
}
