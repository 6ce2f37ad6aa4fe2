/*
 * Runs subclass work on thread-pool threads while a shared semaphore, sized by Initialize, caps
 * how many DoWork calls run at once, so Initialize must be called before the first launch.
 * LaunchWorker stores the options, queues DoWorkWrapper and blocks until that wrapper has marked
 * the worker Running. The wrapper then polls each second for a semaphore slot until it gets one or
 * Cancel is called, runs DoWork through a logging wrapper, marks the worker Finished, signals
 * Program.g_workerCompletedEvent and frees the slot it took. Progress and error text live in a
 * string dictionary guarded by lock(this): the worker writes it and callers read it with
 * GetStatus.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;


namespace Obnevio.Client.ClientHelper
{
    public abstract class WorkerOperation
    {
        protected string m_operationId;
        /// <summary>
        /// Set by Cancel from any thread. The wrapper checks it between one-second semaphore waits
        /// and again before DoWork, and DoWork can poll it through IsCanceled.
        /// </summary>
        protected bool m_cancel;
        private ManualResetEvent m_startEvent;
        /// <summary>
        /// Counts workers whose wrapper has started and not yet ended, including those still
        /// waiting for a slot, so it can exceed the Initialize limit. It changes only through
        /// Interlocked.
        /// </summary>
        public static long g_runningWorkerCount = 0;

        public enum WorkerState
        {
            Uninitialized = 0,
            Launching,
            Running,
            Finished
        }

        /// <summary>
        /// Moves from Uninitialized to Running when the wrapper starts, before a slot is held, and
        /// to Finished when it ends, whether DoWork ran, threw or was skipped by Cancel.
        /// </summary>
        WorkerState m_workerState = WorkerState.Uninitialized;

        static Semaphore g_workerSemaphore;

        protected Dictionary<string, string> m_options;

        /// <summary>
        /// The initial and maximum counts are both operationLimit, so up to that many workers hold
        /// a slot at once.
        /// </summary>
        public static void Initialize(int operationLimit)
        {
            g_workerSemaphore = new Semaphore(operationLimit, operationLimit);
        }

        public WorkerOperation(string operationId)
        {
            m_operationId = operationId;
        }
        
        public void Cancel()
        {
            m_cancel = true;
        }

        public bool IsCanceled()
        {
            return m_cancel;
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

        private Dictionary<string, string> m_progressObj = new Dictionary<string, string>();

        private Dictionary<string, string> m_updatedParameters = new Dictionary<string, string>();

        protected DateTime m_startTime = DateTime.MinValue;
        protected DateTime m_endTime = DateTime.MinValue;

        public void UpdateStatus(Dictionary<string, string> progressObj)
        {
            lock (this)
            {
                // Stores a copy, so later changes the caller makes to its own dictionary do not
                // show in the status.
                m_progressObj = new Dictionary<string, string>(progressObj);
            }
        }

        public void SetErrorMessage(string errMsg)
        {
            lock (this)
            {
                if (m_progressObj == null)
                {
                    m_progressObj = new Dictionary<string, string>();
                }
                // Overwrites only the ErrorMessage key and keeps the other progress entries.
                m_progressObj["ErrorMessage"] = errMsg;
            }
        }

        /// <summary>
        /// Puts the outer message in ErrorMessage and, in ExtendedErrorInfo, the message and stack
        /// trace of each exception down the InnerException chain, so an exception with one inner
        /// gives four lines. A failure while building the text is swallowed, and whatever was
        /// gathered is still stored.
        /// </summary>
        public void SetError(Exception ex)
        {
            lock (this)
            {
                if (m_progressObj == null)
                {
                    m_progressObj = new Dictionary<string, string>();
                }
                m_progressObj["ErrorMessage"] = ex.Message;
                StringBuilder extendedError = new StringBuilder();
                try
                {
                    Exception curEx = ex;
                    while(curEx != null)
                    {
                        extendedError.AppendLine(string.Format("  Message: {0}", curEx.Message));
                        extendedError.AppendLine(string.Format("  Stack trace: {0}", curEx.StackTrace));
                        curEx = curEx.InnerException;
                    }
                }
                catch (Exception) { }
                m_progressObj["ExtendedErrorInfo"] = extendedError.ToString();
            }
        }

        /// <summary>
        /// Returns the stored dictionary itself, not a copy. UpdateStatus swaps in a new instance,
        /// but the error setters write into the current one in place, so a caller holding it can
        /// see error keys appear later.
        /// </summary>
        public Dictionary<string, string> GetStatus()
        {
            lock (this)
            {
                return m_progressObj;
            }
        }

        public void SetUpdatedParameter(string key, string value)
        {
            // Writes without the lock that the status methods use.
            m_updatedParameters[key] = value;
        }

        public abstract void DoWork();

        /// <summary>
        /// Catches any DoWork exception and records only its message, so ExtendedErrorInfo is not
        /// set on this path; the completion line is logged either way.
        /// </summary>
        private void InternalDoWorkWrapper()
        {
            Logger.Log("Beginning operation " + m_operationId, Logger.LogLevel.Informational);
            try
            {
                DoWork();
            }
            catch (Exception ex)
            {
                this.SetErrorMessage(ex.Message);
                Logger.Log(ex, Logger.LogLevel.Critical);
            }
            Logger.Log("Completed operation " + m_operationId, Logger.LogLevel.Informational);
        }

        private void DoWorkWrapper()
        {
            Interlocked.Increment(ref g_runningWorkerCount);
            m_workerState = WorkerState.Running;
            m_startTime = DateTime.Now;
            // Signalled only after the counter, state and start time are updated, so LaunchWorker
            // returns with the worker already Running.
            m_startEvent.Set();
            bool reached_semaphore = false;
            // Waits one second at a time so a Cancel issued while queued ends the wait within
            // about a second; reached_semaphore records whether a slot is held.
            while (!m_cancel)
            {
                if (g_workerSemaphore.WaitOne(1000))
                {
                    reached_semaphore = true;
                    break;
                }
            }
            // A Cancel seen here skips DoWork, but the worker still ends Finished, decrements the
            // counter and signals completion.
            if (!m_cancel)
            {
                InternalDoWorkWrapper();
            }
            m_workerState = WorkerState.Finished;
            m_endTime = DateTime.Now;
            Interlocked.Decrement(ref g_runningWorkerCount);
            Program.g_workerCompletedEvent.Set();
            // Releases only a slot that was actually acquired, because releasing beyond the
            // maximum count throws SemaphoreFullException.
            if (reached_semaphore)
                g_workerSemaphore.Release();
        }

        /// <summary>
        /// Returns true once the worker thread has started and marked itself Running, not when
        /// DoWork ends. It returns false only if launching throws, after logging and recording the
        /// message. The options are stored before queueing so the option getters see them on the
        /// worker thread.
        /// </summary>
        public bool LaunchWorker(Dictionary<string, string> options)
        {
            try
            {
                using (m_startEvent = new ManualResetEvent(false))
                {
                    m_options = options;
                    ThreadPool.QueueUserWorkItem((object unused) =>
                    {
                        try
                        {
                            DoWorkWrapper();
                        }
                        catch (Exception ex)
                        {
                            Logger.Log(ex, Logger.LogLevel.Critical);
                        }
                    });
                    // Blocks until DoWorkWrapper calls Set; the field is then cleared, and the
                    // using block disposes the event.
                    m_startEvent.WaitOne();
                    m_startEvent = null;
                }
                return true;
            }
            catch (Exception ex)
            {
                Logger.Log(ex, Logger.LogLevel.Critical);
                this.SetErrorMessage(ex.Message);
                return false;
            }
        }

        /// <summary>
        /// TryGetValue leaves result null on a miss, so it is reset to an empty string, but a key
        /// present with a null value still returns null. This requires LaunchWorker to have set
        /// m_options.
        /// </summary>
        protected string GetStringOptionValue(string key)
        {
            string result = "";
            if (!m_options.TryGetValue(key, out result))
                result = "";
            return result;
        }

        /// <summary>
        /// Reads only the first character, case-insensitively: "Yes", "true" and "1" give true,
        /// "No", "false" and "0" give false, and "10" gives true. Anything else, or a missing or
        /// empty value, gives defVal.
        /// </summary>
        protected bool GetBooleanOptionValue(string key, bool defVal)
        {
            string result = GetStringOptionValue(key);
            if (string.IsNullOrEmpty(result))
            {
                return defVal;
            }
            //try to convert result
            string substr = result.Substring(0, 1);
            substr = substr.ToLower();
            if (substr == "y" ||
                       substr == "t" ||
                       substr == "1")
            {
                return true;
            }
            else if (substr == "n" ||
                                substr == "f" ||
                                substr == "0")
            {
                return false;
            }
            return defVal;
        }

        /// <summary>
        /// int.TryParse with the default integer style accepts surrounding whitespace and a sign,
        /// so " -7 " gives -7. "4.5", "abc" or a value beyond the int range gives defVal.
        /// </summary>
        protected int GetIntOptionValue(string key, int defVal)
        {
            string result = GetStringOptionValue(key);
            if (string.IsNullOrEmpty(result))
            {
                return defVal;
            }
            int resultInt = 0;
            if (int.TryParse(result, out resultInt))
            {
                return resultInt;
            }
            return defVal;
        }
    }
}
