using System;
using System.Threading.Tasks;

namespace DRAVEVIO.Connectivity.SDK.Core.Extensions
{
    static class TaskExtensions
    {
        public static async Task WithTimeout(this Task task, TimeSpan timeout)
        {
            // The delay task is not cancelled when the work finishes first. It simply runs out
            // later.
            var timeoutTask = Task.Delay(timeout);

            var firstTask = await Task.WhenAny(task, timeoutTask);
            if (firstTask == task)
            {
                // run to completion or throw
                await task;
            }
            else
            {
                // After a timeout the original task keeps running. Its later exception is observed
                // here so it is not reported as unobserved.
                HandleDeadTaskSafely(task);
                throw new TimeoutException();
            }
        }

        public static async Task<T> WithTimeout<T>(this Task<T> task, TimeSpan timeout)
        {
            var timeoutTask = Task.Delay(timeout);

            var firstTask = await Task.WhenAny(task, timeoutTask);
            if (firstTask == task)
            {
                // run to completion or throw
                return await task;
            }

            HandleDeadTaskSafely(task);
            throw new TimeoutException();
        }

        /// <summary>
        /// async void is used so the caller does not wait. The empty catch swallows every exception
        /// from the abandoned task.
        /// </summary>
        private static async void HandleDeadTaskSafely(Task task)
        {
            // await the task so that any exceptions still set on that task are surfaced
            // unobserved exceptions are bad... semi-magic voodoo
            try
            {
                await task;
            }
            catch { }
        }
    }
}
