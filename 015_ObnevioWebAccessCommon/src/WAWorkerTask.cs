using System;
using System.Collections.Generic;
using System.Linq;
using Obnevio.WebAccess.WebStorage;
using static Obnevio.WebAccess.Common.Metrics.AppMetrics;

namespace Obnevio.WebAccess.Common
{
	/// <summary>
	/// Tracks a worker task (usually from a web service) from beginning to
	/// end. Use constructor/dispose for this.
	/// </summary>
	public class WAWorkerTask : IDisposable
	{
		/// <summary>
		/// Minutes added to each ping time to form the stored Expires value, so an unpinged entry
		/// expires this long after its last ping.
		/// </summary>
		internal int m_expiresMinutes;
		internal string m_taskName;
		internal DateTime m_lastPing = DateTime.MinValue;
		internal Util.Token m_taskToken;
		internal string m_sessionId;
		[Serializable]
		public class WebAccessTaskInfo
		{
			public string TaskName;
			public Util.Token TaskGuid;
			public Guid InstanceGuid;
			public string Hostname;
			public DateTime Began;
			public DateTime BeganLocal;
			public DateTime Expires;
			public DateTime ExpiresLocal;
		}

		// Do in a single operation to avoid need to lock.
		// Keep static to avoid accessing from instances.
		private static long s_numWorkerTasks = 0;

		private static int s_protectionOn = 0;
		private static Util.TimerWrapper s_clearProtectionTimer = null;
		/// <summary>
		/// Milliseconds to wait after the count reaches zero before clearing scale-in protection,
		/// so short gaps between tasks do not toggle protection.
		/// </summary>
		private const int InstanceProtectionTimeout = 30000;
		private static readonly object s_timerLock = new object();

		private WebStatsWrapper m_statsWrapper;

		/// <summary>
		/// Class constructor to create tasks to be watched during operation.
		/// Constructing this object in your code ensures proper tasking setup
		/// for purposes of multi-threading and multi-servers.
		/// </summary>
		/// <param name="taskName">The name of this task to track.</param>
		/// <param name="sessionId">The session that started this task.</param>
		/// <param name="taskGuid">
		/// Token that identifies this task.
		/// If you want to look for this task later, then specify an existing token.
		/// This is useful if you need to start a task and wait for it to finish at the end
		/// of a loop or other iteration in case the system is waiting to terminate.
		/// </param>
		/// <param name="expiresMinutes">
		/// If we don't clean up the task properly (guards against errors), then
		/// how long should this task time out after? Defaults to 30 minutes.
		/// </param>
		public WAWorkerTask(string taskName, string sessionId, Util.Token taskGuid, int expiresMinutes = 30)
		{
			Logger.LogMessage(Logger.LogLevel.Important, "Incrementing task count; new task \"" + taskName + "\"");
			// Counted before anything else can throw; Dispose decrements unconditionally, so the
			// count stays balanced only if the constructor completes and Dispose is called.
			UpdateWorkerTaskNumbers(true);
			m_taskName = taskName;
			m_expiresMinutes = expiresMinutes;
			m_taskToken = taskGuid;
			m_sessionId = sessionId;

			// Start the stats wrapper to track this task, note this needs to
			// be done before the ping task in case any exceptions are thrown there which get stored as errors
			string repoName = Util.WebAccessSessionInfo.LoggedInRepoFromSessionId(sessionId);
			m_statsWrapper = new WebStatsWrapper(WebStats.RequestHandlerType.BackgroundWorker, repoName, taskName);			

			try
			{
				Logger.LogMessage(Logger.LogLevel.Informational, "Started worker task {0}, token: {1}", taskName, taskGuid.ToString());
			}
			catch(Exception ex)
			{
				Logger.LogImportantException(ex);
			}
			// Writes the shared task entry right away; m_lastPing starts at MinValue, so this
			// first ping is never skipped.
			PingTask();
		}


		private static App.Metrics.Gauge.GaugeOptions s_tasksGauge = null;

		static WAWorkerTask()
		{
			s_tasksGauge = WebClientAppMetrics.CreateGaugeOptions("Current Worker Tasks", App.Metrics.Unit.Items);
		}

		/// <summary>
		/// Sets instance protection appropriately on the underlying
		/// EC2 instance/ASG it belongs to.
		/// </summary>
		/// <param name="numWorkerTasks"></param>
		private static void SetInstanceProtection(long numWorkerTasks)
		{
			// Any nonzero count means protect; e.g. a count of 3 gives true, 0 gives false.
			bool protectFromScaleIn = Convert.ToBoolean(numWorkerTasks);
			if (Util.OperationMode.Mode == Util.Mode.Cloud)
			{
				using (new Web.Util.LockWrapper(s_timerLock))
				{
					if (protectFromScaleIn)
					{
						// Clear clearing protection timer if it is still active.
						// This will help speed up enabling protection if it
						// was about to get cleared.
						if (s_clearProtectionTimer != null)
						{
							// A task started before the delayed clear fired, so the pending clear
							// is cancelled and protection stays on.
							s_clearProtectionTimer.Dispose();
							s_clearProtectionTimer = null;
						}

						// Launch thread to actually change the protection policy
						new Util.ThreadWrapper(EnableInstanceProtection, "EnableInstanceProtection").Start();
						return;
					}
					else
					{
						if (s_clearProtectionTimer == null)
							s_clearProtectionTimer = new Util.TimerWrapper(ClearInstanceProtection, null, InstanceProtectionTimeout, InstanceProtectionTimeout, "WAWorkerTask.InstanceProtectionTimer", "");
					}
				}
			}
		}

		/// <summary>
		/// Enables scale in protection on the instance.
		/// </summary>
		/// <param name="unused"></param>
		private static void EnableInstanceProtection(object unused)
		{
			using (new Web.Util.LockWrapper(s_timerLock))
			{
				if (s_clearProtectionTimer != null)
				{
					s_clearProtectionTimer.Dispose();
					s_clearProtectionTimer = null;
				}
			}

			// The lock is released before the AWS calls so the timer and other tasks are not
			// blocked on network I/O.
			SetInstanceProtectionHelper(true);
		}

		/// <summary>
		/// Clears scale in protection on the instance.
		/// Should be called in a background thread.
		/// </summary>
		/// <param name="unused"></param>
		private static void ClearInstanceProtection(object unused)
		{
			using (new Web.Util.LockWrapper(s_timerLock))
			{
				if (s_clearProtectionTimer != null)
				{
					s_clearProtectionTimer.Dispose();
					s_clearProtectionTimer = null;
				}
			}
			SetInstanceProtectionHelper(false);
		}

		/// <summary>
		/// Sets instance protection to the passed in value
		/// if the current state is not the same.
		/// </summary>
		/// <param name="protectFromScaleIn"></param>
		private static void SetInstanceProtectionHelper(bool protectFromScaleIn)
		{
			int valueToSet = Convert.ToInt32(protectFromScaleIn);

			// Exchange returns the old flag, so AWS is called only when the desired state actually
			// changes; repeated enables or clears cost nothing.
			if (System.Threading.Interlocked.Exchange(ref s_protectionOn, valueToSet) != valueToSet)
			{
				// Set instance protection
				try
				{
					// This will need to change if EC2-Classic is selected
					// instead of VPC
					using (var asgClient = new Amazon.AutoScaling.AmazonAutoScalingClient(
						Amazon.RegionEndpoint.GetBySystemName(System.Configuration.ConfigurationManager.AppSettings["AWSRegion"])))
					{
						var instanceIdList = new List<string> { Amazon.Util.EC2InstanceMetadata.InstanceId };

						Logger.LogMessage(Logger.LogLevel.Informational, "Querying ASG name");
						// First lookup the ASG name for the particular instance
						var describeAutoScalingInstancesResponse = asgClient.DescribeAutoScalingInstances(new Amazon.AutoScaling.Model.DescribeAutoScalingInstancesRequest
						{
							InstanceIds = instanceIdList,
						});

						// An instance outside any Auto Scaling group returns no entries, and
						// nothing is set.
						if (describeAutoScalingInstancesResponse.AutoScalingInstances.Count > 0)
						{

							Logger.LogMessage(Logger.LogLevel.Informational, $"Setting instance protection to {protectFromScaleIn}");
							asgClient.SetInstanceProtection(new Amazon.AutoScaling.Model.SetInstanceProtectionRequest
							{
								AutoScalingGroupName = describeAutoScalingInstancesResponse.AutoScalingInstances[0].AutoScalingGroupName,
								InstanceIds = instanceIdList,
								ProtectedFromScaleIn = protectFromScaleIn,
							});
						}
					}
				}
				catch (Exception ex)
				{
					// Resetting to 0 means the next enable request is retried against AWS, because
					// the stored state no longer matches it.
					s_protectionOn = 0; // now out of sync
					Logger.LogMessage(Logger.LogLevel.Informational, "Exception when setting instance protection");
					Logger.LogImportantException(ex);
				}
			}
		}

		private static void UpdateWorkerTaskNumbers(bool increment)
		{
			long updatedCount;

			if (increment)
			{
				// The value returned by Interlocked is used rather than re-reading the field, so
				// the gauge and protection decision match this exact change.
				updatedCount = System.Threading.Interlocked.Increment(ref s_numWorkerTasks);
			}
			else
			{
				updatedCount = System.Threading.Interlocked.Decrement(ref s_numWorkerTasks);
			}

			if (s_tasksGauge != null)
			{
				WebClientAppMetrics.UpdateGauge(s_tasksGauge, updatedCount);
			}

			SetInstanceProtection(updatedCount);
		}

		/// <summary>
		/// Sends a quick message (not considered blocking)
		/// that lets other workers process know that this task is still
		/// alive. Expiration timeout is taken into account.
		/// </summary>
		public void PingTask()
		{
			try
			{
				// Don't ping on every call - every X seconds is best
				// 30 = 15 second leeway
				if ((DateTime.Now.Subtract(m_lastPing).TotalSeconds) < 30)
					return;

				IDictionary<string, WebAccessTaskInfo> taskTable = StorageCenterHelper.GetGlobalWebStorage().GetDictionary<WebAccessTaskInfo>(
					"WebAccessTasks",
					true,
					WebStorage.WebStorageTech.Redis,
					WebStorage.WebStorageType.Persistent);

				taskTable[m_taskToken.ToString()] = new WebAccessTaskInfo()
				{
					TaskName = m_taskName,
					TaskGuid = m_taskToken,
					InstanceGuid = WAInstanceManager.GetApplicationInstanceGuid(),
					Hostname = System.Environment.MachineName,
					Began = DateTime.UtcNow,
					BeganLocal = DateTime.Now,
					ExpiresLocal = DateTime.Now.Add(TimeSpan.FromMinutes(this.m_expiresMinutes)),
					Expires = DateTime.UtcNow.Add(TimeSpan.FromMinutes(this.m_expiresMinutes)),
				};

				m_lastPing = DateTime.Now;
			}
			catch (Exception ex)
			{
				Logger.LogCriticalException(ex);
			}
		}

		public TimeSpan TimeSinceLastPing
		{
			get
			{
				// About the span since the last successful ping; before any success it measures
				// from DateTime.MinValue and is very large.
				return DateTime.Now.Subtract(m_lastPing);
			}
		}

		/// <summary>
		/// Updates all the required servers and properly disposes of resources
		/// used when the worker task is complete.
		/// </summary>
		public void Dispose()
		{
			try
			{
				Logger.LogMessage(Logger.LogLevel.Informational, "Completed worker task {0}, token: {1}", m_taskName, m_taskToken.ToString());
			}
			catch (Exception ex)
			{
				Logger.LogImportantException(ex);
			}

			try
			{
				IDictionary<string, WebAccessTaskInfo> taskTable = StorageCenterHelper.GetGlobalWebStorage().GetDictionary<WebAccessTaskInfo>(
					"WebAccessTasks",
					true,
					WebStorage.WebStorageTech.Redis,
					WebStorage.WebStorageType.Persistent);

				// Guid should always be unique and this should work.
				taskTable.Remove(m_taskToken.ToString());
			}
			catch (Exception ex)
			{
				// Log critical - we should never hit this anyway
				Logger.LogCriticalException(ex);
			}

			if(m_statsWrapper != null)
			{
				m_statsWrapper.Dispose();
			}

			Logger.LogMessage(Logger.LogLevel.Important, "Decrementing task count; ended task \"" + m_taskName + "\"");
			// Decremented last, after the shared entry and stats are finished, so protection is
			// only scheduled to clear once the task's bookkeeping is done.
			UpdateWorkerTaskNumbers(false);
		}

		/// <summary>
		/// Provides a count of the active worker tasks in the current process.
		/// </summary>
		/// <returns>The count of active worker tasks.</returns>
		public static long GetWorkerTaskCount()
		{
			return s_numWorkerTasks;
		}

		/// <summary>
		/// Performs a cleanup of tasks that expired more than
		/// 4 hours ago.
		/// </summary>
		public static void CleanupExpiredTasks()
		{
			// Handle web access (local) tasks
			try
			{
				IDictionary<string, WebAccessTaskInfo> taskTable = StorageCenterHelper.GetGlobalWebStorage().GetDictionary<WebAccessTaskInfo>(
					"WebAccessTasks",
					true,
					WebStorage.WebStorageTech.Redis,
					WebStorage.WebStorageType.Persistent);

				// Keys are copied first so entries can be removed while iterating over the
				// snapshot.
				foreach (var taskGuid in taskTable.Keys.ToArray())
				{
					WebAccessTaskInfo task;
					// Another process may remove the entry between the snapshot and this read, so
					// a missing key is skipped.
					if (taskTable.TryGetValue(taskGuid, out task))
					{
						// Going to clean up after a very long time to make sure
						// we don't do anything.
						if (DateTime.UtcNow.Subtract(task.Expires).TotalHours > 4)
						{
							Logger.LogMessage(Logger.LogLevel.Informational, "Deleting expired worker task (guid: {0}, hostname: {1})", taskGuid, task.Hostname);
							taskTable.Remove(taskGuid);
						}
					}
				}
			}
			catch (Exception ex)
			{
				Logger.LogCriticalException(ex);
			}

			// Handle canceled tasks
			try
			{
				IDictionary<string, DateTime> canceledTasks = StorageCenterHelper.GetGlobalWebStorage().GetDictionary<DateTime>(
					"CanceledTasks",
					true,
					WebStorage.WebStorageTech.Redis,
					WebStorage.WebStorageType.Persistent);

				// Snapshot of the pairs so removal does not disturb enumeration of the shared
				// dictionary.
				foreach (var kvp in canceledTasks.ToArray())
				{
					// Give it a 4 hour lifetime before we remove it.
					// Anyone who needed to see it cancelled would
					// have seen it cancelled by now.
					if (DateTime.UtcNow.Subtract(kvp.Value).TotalHours > 4)
					{
						canceledTasks.Remove(kvp.Key);
					}
				}
			}
			catch (Exception ex)
			{
				Logger.LogInformationalException(ex);
			}
		}
	}
}
