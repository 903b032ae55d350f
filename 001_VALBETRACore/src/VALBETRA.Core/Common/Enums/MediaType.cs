/*
 * Tells image media from file media; Image is zero and the default.
 */
namespace VALBETRA.Core.Common.Enums
{
    public enum MediaType
    {
        Image,
        File
    }
}
