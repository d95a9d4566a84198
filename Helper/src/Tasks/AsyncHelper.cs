/*
 * Turns a one-shot MultimediaTimer into an awaitable delay: Delay creates a TaskCompletionSource,
 * arms the timer and completes the task with true from the timer's Tick handler. Each pending
 * timer is held in a static dictionary keyed by its completion source until its own Tick removes
 * it. A separate exception type is declared for timer start failures.
 */
using System;
using System.Collections.Concurrent;
using System.Threading.Tasks;

namespace Helper.Tasks
{
    public class TimerHelper
    {
        /// <summary>
        /// Create a task that will complete after the specified delay.
        /// </summary>
        /// <param name="millisecondsDelay">The delay in milliseconds after which the task will complete.</param>
        public static Task<bool> Delay(int millisecondsDelay)
        {
            TaskCompletionSource<bool> tcs = new TaskCompletionSource<bool>();

            // Zero or negative delays return an already completed task and create no timer.
            if (millisecondsDelay <= 0)
            {
                tcs.SetResult(true);
                return tcs.Task;
            }

            var mmTimer = new MultimediaTimer
                          {
                              Mode   = TimerMode.OneShot,
                              Period = millisecondsDelay
                          };

            // Registered before Tick is hooked and the timer started, so the handler's TryRemove
            // finds the entry.
            s_timers.TryAdd(tcs, mmTimer);

            mmTimer.Tick += (sender, e) =>
                            {
                                tcs.SetResult(true);

                                s_timers.TryRemove(tcs, out _);
                            };

            mmTimer.Start();

            return tcs.Task;
        }

        #region private data members

        private static readonly ConcurrentDictionary<TaskCompletionSource<bool>, MultimediaTimer> s_timers = new ConcurrentDictionary<TaskCompletionSource<bool>, MultimediaTimer>();

        #endregion
    }

    public class TimerStartException : ApplicationException
    {
        #region construction

        public TimerStartException(string message) : base(message)
        {
        }

        #endregion
    }
}
