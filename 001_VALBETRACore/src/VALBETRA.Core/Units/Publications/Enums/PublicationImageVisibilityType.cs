/*
 * Layout choice for publication images by photo count: none, one or many.
 */
namespace VALBETRA.Core.Units.Publications.Enums
{
    public enum PublicationImageVisibilityType
    {
        EmptyPhotos,
        OnePhoto,
        ManyPhotos
    }
}
