/*
 * Keeps every migration job of the process in one static map from an integer token to its
 * MigrateEntriesManager, guarded by one lock. StartMigrate creates and starts a job and returns a
 * fresh random token, which GetMigrateProgress, CancelMigrate and GetReturnValue use to look the
 * job up. Jobs leave the map when a finished one is polled, when one is cancelled, or when a
 * ten-minute timer finds them old and not migrating. The timer exists only while the map holds
 * jobs. The Token overloads put a second map, from service tokens to those integers, in front of
 * the same calls.
 */
using Obnevio.WebAccess.Common.Util;
using System.Web;
using System;
using System.Threading;
using System.Collections.Generic;
using System.Security.Cryptography;

namespace Obnevio.WebAccess.Common
{
	public class MigrateServiceManager
	{
		// The instance.		
		private static readonly MigrateServiceManager instance = new MigrateServiceManager();

		/// <summary>
		/// Maps client tokens to running or finished migrations. Access to this static map is
		/// guarded by m_migrateLock.
		/// </summary>
		private static Dictionary<int, MigrateEntriesManager> m_migrateMap = new Dictionary<int, MigrateEntriesManager>();

		private static readonly object m_migrateLock = new object();

		private static readonly RNGCryptoServiceProvider m_tokenRandom = new RNGCryptoServiceProvider();

		private static Timer m_permanentGarbage_timer = null;

		private const int PERMANENT_TIMER_INTERVAL = 600000; // 10 minutes

		private void initMigrateServiceManager()
		{ }

		/// <summary>
		/// Must run under m_migrateLock because it reads the map. Any int can come out, negative or
		/// zero included, and drawing repeats until the value is unused.
		/// </summary>
		private static int NewToken()
		{
			byte[] bytes = new byte[4];
			int token;
			do
			{
				m_tokenRandom.GetBytes(bytes);
				token = BitConverter.ToInt32(bytes, 0);
			} while (m_migrateMap.ContainsKey(token));
			return token;
		}

		/// <summary>
		/// Callers hold m_migrateLock. Removing the last job also disposes the timer, so a later
		/// StartMigrate creates a new one.
		/// </summary>
		private static void AddGarbage(int token)
		{
			if (m_migrateMap.ContainsKey(token))
			{
				try
				{
					m_migrateMap.Remove(token);

					if (m_migrateMap.Count < 1 && m_permanentGarbage_timer != null)
					{
						m_permanentGarbage_timer.Dispose();
						m_permanentGarbage_timer = null;
					}
				}
				catch (Exception) { }
			}
		}

		/// <summary>
		/// Removes jobs created at least PERMANENT_TIMER_INTERVAL ago that are not migrating; a job
		/// created ten minutes before the tick, in any other state, is dropped. Keys are collected
		/// first because the dictionary cannot change while it is being enumerated.
		/// </summary>
		private static void PermanentGarbageTimerCallBack(Object o)
		{
			lock (m_migrateLock)
			{
				List<int> toRemove = new List<int>();
				DateTime current = DateTime.Now;
				foreach (KeyValuePair<int, MigrateEntriesManager> item in m_migrateMap)
				{
					TimeSpan timeDifference = current - item.Value.DateTime;
					if (timeDifference.TotalMilliseconds >= PERMANENT_TIMER_INTERVAL && item.Value.State != MigrateState.MIGRATING)
					{
						toRemove.Add(item.Key);
					}
				}

				for (int i = 0; i < toRemove.Count; i++)
				{
					m_migrateMap.Remove(toRemove[i]);
				}

				if (m_migrateMap.Count < 1 && m_permanentGarbage_timer != null)
				{
					m_permanentGarbage_timer.Dispose();
					m_permanentGarbage_timer = null;
				}
			}
		}

		private MigrateServiceManager()
		{
			initMigrateServiceManager();
		}

		public static MigrateServiceManager Instance
		{
			get
			{
				return instance;
			}
		}

		public int StartMigrate(string repository, string entries, int entryCount, int volID)
		{
			ConnectionManager manager = ConnectionManager.GetConnectionManager(HttpContext.Current.Session);
			LFSO91Lib.LFDatabase datasource = manager.GetRepositoryByName(repository);

			// Token choice, insertion and start happen under one lock, so no poll can find the
			// token before its job is in the map.
			lock (m_migrateLock)
			{
				// the token is a random number not already in use in the map
				int token = NewToken();

				// create a new MigrateEntriesManager instance then put it into the map
				MigrateEntriesManager mgr = new MigrateEntriesManager(repository, entries, entryCount, volID);
				m_migrateMap.Add(token, mgr);

				mgr.StartMigration();

				// The first delay and the period are both PERMANENT_TIMER_INTERVAL.
				if (m_permanentGarbage_timer == null)
				{
					m_permanentGarbage_timer = new Timer(PermanentGarbageTimerCallBack, null, PERMANENT_TIMER_INTERVAL, PERMANENT_TIMER_INTERVAL);
				}

				return token;
			}
		}

		public MigrateReturnInfo GetMigrateProgress(int token)
		{
			lock (m_migrateLock)
			{
				if (m_migrateMap.ContainsKey(token))
				{
					MigrateEntriesManager manager = m_migrateMap[token];
					// A finished job is removed on this read, but its final info is still
					// returned; later calls with the same token get null.
					if (manager.State == MigrateState.FINISHED)
					{
						AddGarbage(token);
					}
					return manager.MigrateReturnInfo;
				}
				return null;
			}
		}

		public MigrateReturnInfo CancelMigrate(int token)
		{
			lock (m_migrateLock)
			{
				if (m_migrateMap.ContainsKey(token))
				{
					MigrateEntriesManager manager = m_migrateMap[token];

					// The job leaves the map before it is told to stop, and its worker sees
					// ABORTED at its next check.
					AddGarbage(token);

					manager.CancelMigrate();
					return manager.MigrateReturnInfo;
				}
				return null;
			}
		}

		/// <summary>
		/// Unlike GetMigrateProgress, this never removes the job.
		/// </summary>
		public MigrateReturnInfo GetReturnValue(int token)
		{
			lock (m_migrateLock)
			{
				if (m_migrateMap.ContainsKey(token))
				{
					MigrateEntriesManager manager = m_migrateMap[token];
					return manager.MigrateReturnInfo;
				}
				return null;
			}
		}

		/// <summary>The jobs' tokens as the web services give them out, by the job's number.</summary>
		private static readonly Dictionary<Token, int> m_serviceTokens = new Dictionary<Token, int>();

		/// <summary>Starts moving the entries (ids separated by ';') to the volume; the token is for GetMigrateProgress and CancelMigrate.</summary>
		public Token StartMigrate(WARepository repo, string entries, int volID)
		{
			// Counts the ';'-separated ids, so "3;7;9" gives 3 and null or empty gives 0.
			int count = string.IsNullOrEmpty(entries) ? 0 : entries.Split(';').Length;
			Token token = Token.NewToken();
			lock (m_serviceTokens)
			{
				m_serviceTokens[token] = StartMigrate(repo.Name, entries, count, volID);
			}
			return token;
		}

		/// <summary>The job's progress; null for a token of no job (or of a job that has ended and been read).</summary>
		public MigrateReturnInfo GetMigrateProgress(Token token, WARepository repo)
		{
			int number;
			lock (m_serviceTokens)
			{
				// The service-token map has its own lock, which is released before the job lookup
				// takes m_migrateLock.
				if (token == null || !m_serviceTokens.TryGetValue(token, out number))
					return null;
			}
			return GetMigrateProgress(number);
		}

		public MigrateReturnInfo CancelMigrate(Token token, WARepository repo)
		{
			int number;
			lock (m_serviceTokens)
			{
				if (token == null || !m_serviceTokens.TryGetValue(token, out number))
					return null;
			}
			return CancelMigrate(number);
		}
	}
}
