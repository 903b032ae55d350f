/*
 * Identifies a task only by its string id and pairs it with a CustomerTaskStatus value.
 */
using VALBETRA.Core.Units.Associations.Enums.CustomerService;

namespace VALBETRA.Core.Units.Associations.ViewModelParameters.CustomerService
{
    public class ProceedTaskViewModelParameter
    {
        public string TaskId { get; set; }
        public CustomerTaskStatus Status { get; set; }
    }
}
