using System.Threading.Tasks;

namespace sApp.Local
{
    public static class TaskExtensions
    {
        /// <summary>
        /// Runs the task without waiting for it; a fault is raised on the context it resumes on.
        /// </summary>
        public static async void SafeFireAndForget(this Task task, bool continueOnCapturedContext)
        {
            await task.ConfigureAwait(continueOnCapturedContext);
        }
    }
}
