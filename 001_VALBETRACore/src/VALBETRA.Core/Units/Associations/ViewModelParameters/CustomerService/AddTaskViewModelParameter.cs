/*
 * Bundles an operation type, an association and a FullTask. OperationType is a public field while
 * the other two are properties, and no member is checked for null.
 */
using System.Threading.Tasks;
using VALBETRA.Core.Common.Enums;
using VALBETRA.Core.Units.Associations.Models.CustomerService;
using VALBETRA.Core.Units.Associations.Models.UserAddresses;

namespace VALBETRA.Core.Units.Associations.ViewModelParameters.CustomerService
{
    public class AddTaskViewModelParameter
    {
        public OperationType OperationType;
        public Association Association { get; set; }
        public FullTask Task { get; set; }
    }
}
