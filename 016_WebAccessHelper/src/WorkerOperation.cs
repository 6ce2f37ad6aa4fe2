/*
 * Runs background operations: LaunchWorker stores the options, queues DoWorkWrapper on the thread
 * pool and blocks until that thread signals it is running. The worker then polls once a second for
 * a slot in a static semaphore sized by Initialize, which must run before any launch, and calls
 * the subclass's DoWork unless Cancel has set the flag. Progress and error dictionaries are
 * replaced under a lock on the instance and read back by GetStatus, while the timestamps and state
 * feed the service's status reports and trimming. On finishing, the worker marks itself Finished,
 * signals Program.g_workerCompletedEvent and frees its slot. Protected helpers parse option
 * strings into strings, booleans and ints.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using Obnevio.RepositoryAccess;

namespace WebAccessHelper
{
    public abstract class WorkerOperation
    {
        //------------------------------------------------------------------------------------------------
        //
        //  Helper class to manage the worker threads.  Derived classes override DoWork to do the
        //  real work.
        //
        //------------------------------------------------------------------------------------------------

        public enum WorkerState { Uninitialized, Launching, Running, Finished };

        protected String m_operationId;
        // This flag is true if the control has called Cancel().  We use it in
        // DoWork to cancel the computation, and also in DoWorkWrapper to skip
        // calling DoWork if Cancel has already been called.
        protected Boolean m_cancel;

        private ManualResetEvent m_startEvent;

        /// <summary>
        /// Counts workers from the start of DoWorkWrapper to its end, so workers still waiting for
        /// a semaphore slot are included.
        /// </summary>
        public static Int64 g_runningWorkerCount;

        /// <summary>
        /// Only Uninitialized, Running and Finished are assigned here; the state moves straight
        /// from Uninitialized to Running on the pool thread.
        /// </summary>
        private WorkerState m_workerState;

        protected static int g_operationLimit;
        static Semaphore g_workerSemaphore;

        protected Dictionary<string, String> m_options;

        public abstract void DoWork();
        private Dictionary<string, String> m_progressObj = new Dictionary<string, String>();
        private Dictionary<string, string> m_updatedParameters = new Dictionary<string, string>();
        /// <summary>
        /// MinValue marks a time not yet reached; TrimOldOperations skips workers whose end time is
        /// still MinValue.
        /// </summary>
        protected DateTime m_startTime = DateTime.MinValue;
        protected DateTime m_endTime = DateTime.MinValue;
        /// <summary>
        /// Set at construction so an operation has an activity time before its first update.
        /// </summary>
        protected DateTime m_lastKnownActivityTime = DateTime.Now;

        public static void Initialize(int operationLimit)
        {
            g_operationLimit = operationLimit;
            // The initial count equals the maximum, so all slots start free: with a limit of 2, a
            // third worker waits until one of the first two finishes.
            g_workerSemaphore = new Semaphore(operationLimit, operationLimit);
        }
        public WorkerOperation(String operationId)
        {
            m_operationId = operationId;
        }

        public void Cancel()
        {
            m_cancel = true;
        }

        public WorkerState GetWorkerState()
        {
            return m_workerState;
        }
        public DateTime GetStartTime()
        {
            return m_startTime;
        }
        public DateTime GetEndTime()
        {
            return m_endTime;
        }
        public DateTime GetLastUpdateTime()
        {
            return m_lastKnownActivityTime;
        }

        public void UpdateStatus(Dictionary<string, String> progressObj)
        {
            lock (this)
            {
                // The caller's dictionary is copied so that the caller's later edits cannot change
                // the reported status.
                m_progressObj = new Dictionary<string, String>(progressObj);
                m_lastKnownActivityTime = DateTime.Now;
            }
        }

        public void SetErrorMessage(String errMsg)
        {
            lock (this)
            {
                m_progressObj = new Dictionary<string, String>();
                m_progressObj["ErrorMessage"] = errMsg;
                m_lastKnownActivityTime = DateTime.Now;
            }
        }

        public void SetError(Exception ex)
        {
            lock (this)
            {
                m_progressObj = new Dictionary<string, String>();

                var innerEx = ex;
                // Walks down to the innermost exception, but stops at the one that wraps a
                // Win32Exception: for A wrapping B wrapping Win32Exception W, B's message is used;
                // for A wrapping B wrapping C, C's message is used.
                while (innerEx.InnerException != null)
                {
                    if (innerEx.InnerException is System.ComponentModel.Win32Exception)
                    {
                        // This error string gives the user the most useful info about what's wrong
                        break;
                    }
                    innerEx = innerEx.InnerException;
                }
                m_progressObj["ErrorMessage"] = innerEx.Message;

                StringBuilder sb = new StringBuilder();
                // Any failure while building the text is swallowed, so ExtendedErrorInfo may be
                // partial but ErrorMessage has already been set.
                try
                {
                    var iterException = ex;
                    while(iterException != null)
                    {
                        sb.AppendLine(string.Format("  Message: {0}", iterException.Message));
                        // ToString already includes this exception's message, stack trace and
                        // inner exceptions, so the text repeats across loop passes.
                        sb.AppendLine(string.Format("  Exception: {0}", iterException.ToString()));
                        sb.AppendLine(string.Format("  Stack trace: {0}", iterException.StackTrace));
                        iterException = iterException.InnerException;
                    }
                }
                catch (Exception)
                {
                }
                m_progressObj["ExtendedErrorInfo"] = sb.ToString();
                m_lastKnownActivityTime = DateTime.Now;
            }
        }

        public Dictionary<string, String> GetStatus()
        {
            lock (this)
            {
                // The lock guards only the read of the reference; writers replace the dictionary,
                // or fill a new one while holding the lock, and do not edit one after it is
                // published.
                return m_progressObj;
            }
        }

        public void SetUpdatedParameter(String key, String value)
        {
            // A later call with the same key overwrites the earlier value.
            m_updatedParameters[key] = value;
        }

        private void InternalDoWorkWrapper()
        {
            Logger.Log("Beginning operation " + m_operationId, Logger.LogLevel.Informational);

            // Resets the activity time so that the wait for a slot is not counted as inactivity
            // once DoWork begins.
            m_lastKnownActivityTime = DateTime.Now;
            try
            {
                // An exception from DoWork is logged and stored as ErrorMessage and
                // ExtendedErrorInfo for GetStatus, and DoWorkWrapper then continues to its
                // finishing steps.
                DoWork();
            }
            catch (Exception ex)
            {
                Logger.Log(ex, Logger.LogLevel.Critical);
                SetError(ex);
            }

            Logger.Log("Completed operation " + m_operationId, Logger.LogLevel.Informational);
        }

        private void DoWorkWrapper()
        {
            // Keep count of running threads.

            Interlocked.Increment(ref g_runningWorkerCount);
            // State and start time are set before the start event, so when LaunchWorker returns
            // the operation already reads as Running and is timed by GetHelperStatus while it
            // waits for a slot.
            m_workerState = WorkerState.Running;

            m_startTime = DateTime.Now;


            m_startEvent.Set();

            // Non-blocking wait for a free worker slot
            bool acquiredSemaphore = false;
            // Waiting in one-second slices lets a Cancel be seen within about a second and keeps
            // the activity time fresh, so a queued worker does not look stalled in
            // OperationLastActivitySeconds.
            while (true)
            {
                if (m_cancel)
                {
                    break;
                }
                m_lastKnownActivityTime = DateTime.Now;

                if (g_workerSemaphore.WaitOne(1000))
                {
                    acquiredSemaphore = true;
                    break;
                }
            }

            // A cancel made before or during the wait, or just after the slot is acquired, skips
            // DoWork, and the status keeps whatever it already held.
            if (!m_cancel)
            {
                InternalDoWorkWrapper();
            }
            // Decrement our count BEFORE setting the event
            m_workerState = WorkerState.Finished;
            // TrimOldOperations measures its two-minute grace period from this time.
            m_endTime = DateTime.Now;

            Interlocked.Decrement(ref g_runningWorkerCount);

            Program.g_workerCompletedEvent.Set();

            // The slot is released last and only if it was acquired; a cancelled worker that never
            // got a slot must not release one, because Release beyond the maximum count throws.
            if (acquiredSemaphore)
            {
                g_workerSemaphore.Release();
            }
        }

        //
        // Create worker thread, start it and wait for it to confirm it has started
        //
        // Returns true if worker has been confirmed to start, false in case of any error
        //
        public bool LaunchWorker(Dictionary<string, string> options)
        {
            try
            {
                // The worker sets the event once, before any long wait, so the using block can
                // dispose it safely after WaitOne returns; clearing the field afterwards does not
                // affect which object is disposed.
                using (m_startEvent = new ManualResetEvent(false))
                {
                    m_options = options;
                    ThreadPool.QueueUserWorkItem(unusedParam =>
                    {
                        try
                        {
                            // Catching here keeps an exception from escaping the pool thread,
                            // where an unhandled exception would end the process.
                            DoWorkWrapper();
                        }
                        catch (Exception ex)
                        {
                            Logger.Log(ex, Logger.LogLevel.Critical);
                        }
                    });

                    // Wait for worker to set the event confirming that it has started
                    m_startEvent.WaitOne();
                    m_startEvent = null;
                }

                return true;
            }
            catch (Exception ex)
            {
                Logger.Log(ex, Logger.LogLevel.Critical);
                // A failure to queue the work is recorded as the operation's ErrorMessage and
                // reported as false.
                SetErrorMessage(ex.Message);
                return false;
            }
        }

        protected string GetStringOptionValue(String key)
        {
            // A missing key or a null value gives "".
            String value = "";
            if (!m_options.TryGetValue(key, out value) || value == null)
            {
                value = "";
            }
            return value;
        }
        protected bool GetBooleanOptionValue(String key)
        {
            // A required flag: a missing or empty value throws "Missing property", and only the
            // first character counts, case-insensitively, so "Yes", "true" and "1" give true,
            // "No", "false" and "0" give false, and "maybe" throws.
            String value = "";
            m_options.TryGetValue(key, out value);

            if (String.IsNullOrEmpty(value))
            {
                throw new Exception(string.Format("Missing property '{0}'", key));
            }
            String valChar = value.Substring(0, 1);
            valChar = valChar.ToLower();
            if (valChar == "y" || valChar == "t" || valChar == "1")
            {
                return true;
            }
            else if (valChar == "n" || valChar == "f" || valChar == "0")
            {
                return false;
            }
            else
            {

                throw new Exception(string.Format("Invalid value for property '{0}'", key));
            }
        }
        /// <summary>
        /// Uses the same first-character rule, but a missing, empty or unrecognized value returns
        /// defVal: "x" with defVal true gives true.
        /// </summary>
        protected bool GetBooleanOptionValue(String key, Boolean defVal)
        {
            String value = "";
            if (!m_options.TryGetValue(key, out value))
            {
                value = "";
            }

            if (String.IsNullOrEmpty(value))
            {
                return defVal;
            }
            String valChar = value.Substring(0, 1);
            valChar = valChar.ToLower();
            if (valChar == "y" || valChar == "t" || valChar == "1")
            {
                return true;
            }
            else if (valChar == "n" || valChar == "f" || valChar == "0")
            {
                return false;
            }
            else
            {
                return defVal;
            }
        }
        protected int GetIntOptionValue(String key)
        {
            String value = "";
            m_options.TryGetValue(key, out value);

            if (String.IsNullOrEmpty(value))
            {
                throw new Exception(string.Format("Missing property '{0}'", key));
            }
            int ret;
            // "12" gives 12, while "12.5" or a value outside the Int32 range fails TryParse and
            // throws "Invalid value".
            if (int.TryParse(value, out ret))
            {
                return ret;
            }
            else
            {
                throw new Exception(string.Format("Invalid value for property '{0}'", key));
            }
        }
        /// <summary>
        /// A missing, empty or unparsable value returns defVal instead of throwing: "abc" with
        /// defVal 5 gives 5.
        /// </summary>
        protected int GetIntOptionValue(String key, int defVal)
        {
            String value = "";
            if (!m_options.TryGetValue(key, out value))
            {
                value = "";
            }

            if (String.IsNullOrEmpty(value))
            {
                return defVal;
            }
            int ret;
            if (int.TryParse(value, out ret))
            {
                return ret;
            }
            else
            {
                return defVal;
            }
        }
    }

}
