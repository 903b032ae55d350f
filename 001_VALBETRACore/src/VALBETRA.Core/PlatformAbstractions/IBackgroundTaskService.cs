using System;
using System.Threading.Tasks;

namespace VALBETRA.Core.PlatformAbstractions
{
    public interface IBackgroundTaskService
    {
        /// <summary>
        /// Runs <paramref name="action"/> to its end even when the app goes to the background.
        /// </summary>
        Task RunTaskInBackground(Func<Task> action);
    }
}
