using System.Threading;
using System.Threading.Tasks;

namespace Ixdalin.Mobile.Sense.Logic.Extensions
{
    /// <summary>
    /// Widely spread extensions around tasks
    /// </summary>
    public static class TaskExtensions
    {
        #region "Private Properties"

        /// <summary>
        /// One shared gate for all callers, so only one awaited blocking call runs at a time across
        /// the app.
        /// </summary>
        private static SemaphoreSlim _semaphore = new SemaphoreSlim(1, 1);
        #endregion

        #region "Public Methodes"

        /// <summary>
        /// Useful to simulate blocking calls, allows for state update to the UI
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="task"></param>
        /// <returns></returns>
        public static async Task<T> ExecuteBlockingCall<T>(this Task<T> task)
        {
            try
            {
                // The task was started before it was passed in, so the semaphore only orders when
                // callers resume. It does not stop the work from running at the same time.
                await _semaphore.WaitAsync();
                return await task.ConfigureAwait(false);
            }
            finally
            {
                _semaphore.Release();
            }
        }

        /// <summary>
        /// Useful to simulate blocking calls, allows for state update to the UI
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="task"></param>
        /// <returns></returns>
        public static async Task ExecuteBlockingCall(this Task task)
        {
            try
            {
                await _semaphore.WaitAsync();
                await task.ConfigureAwait(false);
            }
            finally
            {
                _semaphore.Release();
            }
        }

        /// <summary>
        /// Allows for easy execution of Task and exception suppression
        /// </summary>
        /// <param name="task"></param>
        public static async void Forget(this Task task)
        {
            try
            {
                await task;
            }
            catch { }
        }
        #endregion
    }
}
