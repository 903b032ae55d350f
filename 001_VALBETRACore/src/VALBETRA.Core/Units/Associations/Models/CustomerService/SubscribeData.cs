/*
 * Groups a task id with its subscription flag and subscriber count, with no JSON mappings.
 */
namespace VALBETRA.Core.Units.Associations.Models.CustomerService
{
    public class SubscribeData
    {
        public string TaskId { get; set; }
        public bool Subscribed { get; set; }
        public int SubscribersCount { get; set; }
    }
}
