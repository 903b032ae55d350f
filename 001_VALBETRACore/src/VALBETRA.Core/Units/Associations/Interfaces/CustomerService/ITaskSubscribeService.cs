/*
 * Subscribes to a task by its id and returns only a Task.
 */
using System.Threading.Tasks;

namespace VALBETRA.Core.Units.Associations.Interfaces.CustomerService
{
    public interface ITaskSubscribeService
    {
        Task Subscribe(string taskId);
    }
}
