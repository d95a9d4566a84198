/*
 * Attaches a handler that runs synchronously only if the task faults and receives its
 * AggregateException; the original task is returned.
 */
using System;
using System.Threading.Tasks;

public static class ExcExtensions
{
    public static Task OnException(this Task task, Action<Exception> onFaulted)
    {
        task.ContinueWith(c =>
        {
            AggregateException exc = c.Exception;

            onFaulted.Invoke(exc);

        }, TaskContinuationOptions.OnlyOnFaulted | TaskContinuationOptions.ExecuteSynchronously);

        return task;
    }
}
