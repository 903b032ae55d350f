/*
 * Requires implementing view models to expose a readable and writable AddPropertyNavigationType.
 */
using VALBETRA.Core.Units.Associations.Enums;

namespace VALBETRA.Core.ViewModels.SearchAddress
{
    public interface IAddPropertyViewModel
    {
        AddPropertyNavigationType AddPropertyNavigationType { get; set; }
    }
}
