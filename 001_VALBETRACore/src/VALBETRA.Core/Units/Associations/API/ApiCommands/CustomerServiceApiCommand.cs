/*
 * Names the thirteen customer-service task requests; all but GetTaskComments share a name with an
 * ICustomerServiceApiService method, and the interface has GetComments instead.
 */
namespace VALBETRA.Core.Units.Associations.API.ApiCommands
{
    public enum CustomerServiceApiCommand
    {
        AddComment,

        CreateTask,

        DeleteTask,

        EditComment,

        EditTask,

        GetFullCustomerTask,

        GetSubscribedUsers,

        GetTaskCategories,

        GetTaskCategoryHashes,

        GetTaskComments,

        GetTasksList,

        ProceedTask,

        SubscribeTask
    }
}
