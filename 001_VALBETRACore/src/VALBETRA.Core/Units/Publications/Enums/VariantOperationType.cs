/*
 * Variant edit modes, each pairing create or edit with a new or existing variant.
 */
namespace VALBETRA.Core.Units.Publications.Enums
{
    public enum VariantOperationType
    {
        CreateNew,
        CreateExists,
        EditNew,
        EditExists
    }
}
