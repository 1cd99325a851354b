/*
 * Runs async actions one at a time; the semaphore is static, so every SemaphoreLocker instance
 * shares the same lock.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

public class SemaphoreLocker
{
	private static readonly SemaphoreSlim mutex = new SemaphoreSlim(initialCount: 1, maxCount: 1);

	public async Task RunInMutex(Func<Task> action)
	{
		try
		{
			await mutex.WaitAsync();
			await action();
		}
		finally
		{
			mutex.Release();
		}
	}

	public async Task<T> RunInMutex<T>(Func<Task<T>> action)
	{
		try
		{
			await mutex.WaitAsync();
			// The finally block releases the lock before the caller receives this result.
			return await action();
		}
		finally
		{
			mutex.Release();
		}
	}
}
