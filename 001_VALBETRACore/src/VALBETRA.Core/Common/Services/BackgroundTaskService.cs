using System;
using System.Threading.Tasks;
using VALBETRA.Core.PlatformAbstractions;

namespace VALBETRA.Core.Common.Services
{
    /// <summary>
    /// Runs a task to its end; a platform that suspends apps in the background registers its own service instead.
    /// </summary>
    public class BackgroundTaskService : IBackgroundTaskService
    {
        public Task RunTaskInBackground(Func<Task> action) => Task.Run(action);
    }
}
