/*
 * Wraps a single SimpleTask in one settable property.
 */
using VALBETRA.Core.Units.Associations.Models.CustomerService;

namespace VALBETRA.Core.Units.Associations.ViewModelParameters.CustomerService
{
    public class OpenTaskViewModelParameter
    {
        public SimpleTask SimpleTask { get; set; }
    }
}
