using Obnevio.WebAccess.WebStorage;
using System;
using System.Collections.Generic;

namespace Obnevio.WebAccess.Common
{
	/// <summary>
	/// Manages signaling workers that running tasks have been canceled.
	/// </summary>
	public class WATaskManager
	{
		/// <summary>
		/// Per-process timestamp of the last shared-storage lookup per task token, so polling
		/// workers hit storage at most once every 200 ms per token.
		/// </summary>
		private static System.Collections.Concurrent.ConcurrentDictionary<string, System.DateTime> s_tasksLastChecked = new System.Collections.Concurrent.ConcurrentDictionary<string, System.DateTime>();
		/// <summary>
		/// Per-process record of tokens already known to be canceled; a cancel never un-cancels, so
		/// a hit here needs no storage lookup.
		/// </summary>
		private static System.Collections.Concurrent.ConcurrentDictionary<string, System.DateTime> s_canceledTaskCache = new System.Collections.Concurrent.ConcurrentDictionary<string, System.DateTime>();

		/// <summary>
		/// Signals a worker that the task they're working on is no
		/// longer needed/interesting. The worker should wrap up
		/// as quickly as possible based on this signal.
		/// </summary>
		/// <param name="repo">Repo access.</param>
		/// <param name="token">Token of the task to cancel.</param>
		public static void CancelTask(WARepository repo, Util.Token token)
		{
				CancelTask(repo.WebStorage, token);
		}
		/// <summary>
		/// Signals a worker task that the task they're working has been canceled.
		/// </summary>
		/// <param name="webStorage">WebStorage provider.</param>
		/// <param name="token">Token of the task to cancel.</param>
		public static void CancelTask(WebStorage.IStateServer webStorage, Util.Token token)
		{
			IDictionary<string, DateTime> canceledTasks = webStorage.GetDictionary<DateTime>(
					"CanceledTasks",
					true,
					WebStorage.WebStorageTech.Redis,
					WebStorage.WebStorageType.Persistent);

			canceledTasks[token.ToString()] = DateTime.UtcNow;

			// If in persistent mode, use the cancelled cache to remove unnecessary database lookups
			if (WebStorage.WebStorageUtil.PersistentStorageMode())
			{
				// Seeding the local cache means a worker in this same process sees the cancel at
				// once, without waiting out the 200 ms window.
				s_canceledTaskCache[token.ToString()] = DateTime.UtcNow;
			}
		}

		/// <summary>
		/// Returns true if the task has been canceled with CancelTask.
		/// </summary>
		/// <param name="repo">Repo Access.</param>
		/// <param name="token">Token of the running task.</param>
		/// <returns></returns>
		public static bool IsTaskCanceled(WARepository repo, Util.Token token)
		{
			return IsTaskCanceled(repo.WebStorage, token);
		}

		/// <summary>
		/// Returns true if the task has been canceled with CancelTask.
		/// </summary>
		/// <param name="webStorage">WebStorage provider.</param>
		/// <param name="token">Token of the running task.</param>
		/// <returns></returns>
		public static bool IsTaskCanceled(WebStorage.IStateServer webStorage, Util.Token token)
		{
			// If in persistent mode, use the cancelled cache to remove unnecessary database lookups
			if (WebStorage.WebStorageUtil.PersistentStorageMode())
			{
				if (s_canceledTaskCache.ContainsKey(token.ToString()))
				{
					return true;
				}

				// Only check the database every 200ms per task
				DateTime lastChecked = DateTime.MinValue;
				// A token never checked before has no entry, so its first call always falls
				// through to shared storage.
				if (s_tasksLastChecked.TryGetValue(token.ToString(), out lastChecked))
				{
					if (DateTime.UtcNow.Subtract(lastChecked).TotalMilliseconds < 200)
					{
						// Inside the 200 ms window the answer is "not canceled" even if a cancel
						// landed in another process meanwhile; callers must tolerate up to 200 ms
						// of lag.
						return false;
					}
				}
			}

			bool result = webStorage.GetDictionary<DateTime>(
				"CanceledTasks",
				true,
				WebStorage.WebStorageTech.Redis,
				WebStorage.WebStorageType.Persistent).ContainsKey(token.ToString());

			if(WebStorage.WebStorageUtil.PersistentStorageMode())
			{
				// Recorded after every lookup, canceled or not, so the throttle window restarts
				// from this check.
				s_tasksLastChecked[token.ToString()] = DateTime.UtcNow;

				// Cleanup the dictionary after 10 minutes (this is a dictionary we actively use)
				foreach (KeyValuePair<string, DateTime> kvp in s_tasksLastChecked)
				{
					// Entries untouched for over 10 minutes are dropped; a token polled again
					// later just gets a fresh storage lookup.
					if ((DateTime.UtcNow.Subtract(kvp.Value).TotalMinutes) > 10)
					{
						DateTime removed;
						s_tasksLastChecked.TryRemove(kvp.Key, out removed);
					}
				}


				// Cache the result to remove excess database hits
				if (result)
				{
					s_canceledTaskCache[token.ToString()] = DateTime.UtcNow;
				}

				// Cleanup the dictionary after 10 minutes
				foreach (KeyValuePair<string, DateTime> kvp in s_canceledTaskCache)
				{
					// Evicting after 10 minutes only costs a storage lookup later, since the
					// shared "CanceledTasks" entry lives for 4 hours.
					if ((DateTime.UtcNow.Subtract(kvp.Value).TotalMinutes) > 10)
					{
						DateTime removed;
						s_canceledTaskCache.TryRemove(kvp.Key, out removed);
					}
				}
			}

			return result;
		}
	}
}
