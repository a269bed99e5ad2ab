/*
 * Races a task against a delay: TimeoutAfter returns the task's result if it finishes first, and
 * otherwise returns default(TResult) or throws a TimeoutException.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Fenrovo.CompactFramework.Utils.Extensions
{
	public static class TaskExtensions
	{
		public static async Task<TResult> TimeoutAfter<TResult>(this Task<TResult> task, TimeSpan timeout, bool throwError = false)
		{
			var timeoutCancellationTokenSource = new CancellationTokenSource();
			var completedTask = await Task.WhenAny(task, Task.Delay(timeout, timeoutCancellationTokenSource.Token));
			if (completedTask == task)
			{
				// Once the task has won, cancelling stops the pending delay; awaiting the finished
				// task rethrows its exception if it faulted.
				timeoutCancellationTokenSource.Cancel();
				return await task;
			}
			else
			{
				if (throwError) throw new TimeoutException("The operation has timed out.");
			}
			return default(TResult);
		}

		public static void Forget(this Task task)
		{}
	}
}
