using System;
using System.Collections.Generic;
using System.Threading;
using Obnevio.WebAccess.Common.Util;
using System.Web.UI;
using LFSO91Lib;

namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// Represents the result of an asynchronous operation
    /// </summary>
    public abstract class AsynchronousBaseClassResult
    {
        /// <summary>
        /// Shows the current status of the thread
        /// </summary>
        public AsynchronousBaseClass_State State;

        /// <summary>
        /// What percent has been completed
        /// </summary>
        public int PercentComplete;

        /// <summary>
        /// What the error message was, in case the state is FAILED.
        /// </summary>
        public string ErrorMessage;

        public string Token;

        /// <summary>
        /// The result of this operation.
        /// It is meant to be serialized as a JSON object
        /// </summary>
        public object Result;

        /// <summary>
        /// Default constructor for an operation result. This working thread should always specify an error message.
        /// </summary>
        /// <param name="baseClass"></param>
        public AsynchronousBaseClassResult(AsynchronousBaseClass baseClass)
        {
            ErrorMessage = baseClass.ErrorMessage;
            State = baseClass.State;
            Token = baseClass.Token;
        }
    }

    #region AsynchronousBaseClass

    /// <summary>
    /// This class represents an asynchronous working thread that has many potential updates
    /// to its status. It runs a main routine and allows a script to check on its status,
    /// specifically the percent complete in the main routine.
    /// </summary>
    public abstract partial class AsynchronousBaseClass : IDisposable
    {
        protected Thread m_thread;

        /// <summary>
        /// Used to hold the state of the current operation
        /// NOT_RUNNING means the thread has yet to run
        /// PROCESSING means the thread is running and may have a percent complete value
        /// FINISHED means the thread is complete
        /// CANCELLED means the thread has been aborted prematurely
        /// </summary>
        private AsynchronousBaseClass_State m_state;

        /// <summary>
        /// Since the result of an operation can take on many different forms, 
        /// it is the subclass's responsibility to set this object accordingly.
        /// Any value set is then returned with a tag "operationResult"
        /// </summary>
        protected AsynchronousBaseClassResult m_mainRoutineResult;

        private string m_token;

        public AsynchronousBaseClass(string token) : this(token, Obnevio.WebAccess.Common.Util.WebAccessSession.GetSessionObject()) { }

        /// <summary>
        /// Creates an AsynchronousBaseClass object
        /// </summary>
        /// <param name="token">if null, will be randomly generated</param>
        /// <param name="session"></param>
        protected AsynchronousBaseClass(string token, WebAccessSession session)
        {
            // If no token is given, the current tick count is used; two operations created in the
            // same tick would get the same token.
            m_token = String.IsNullOrEmpty(token) ? DateTime.Now.Ticks.ToString() : token;

            // bind to session for events like sleep and timeout
            if (session != null)
            {
                // Registering with the session lets session events reach this operation.
                session.AddAsynchronousOperation(this);
            }
        }

        private string m_errorMessage = String.Empty;
        
        /// <summary>
        /// This should be set by the thread main routine.
        /// </summary>
        public string ErrorMessage
        {
            get { return m_errorMessage; }
        }

        /// <summary>
        /// Shows the current state of the thread.
        /// </summary>
        public AsynchronousBaseClass_State State
        {
            get
            {
                return m_state;
            }
        }

        /// <summary>
        /// Get the result of a thread based on implementation.
        /// </summary>
        public virtual AsynchronousBaseClassResult Result
        {
            get
            {
                // Copies the live state, error and token into the stored result each time it is
                // read, so a result made early does not report stale progress.
                if (m_mainRoutineResult != null)
                {
                    //updating the progress (state, error and token) after it is called, 
                    m_mainRoutineResult.State = m_state;
                    m_mainRoutineResult.ErrorMessage = m_errorMessage;
                    m_mainRoutineResult.Token = m_token;
                }
                return m_mainRoutineResult;
            }
        }

        /// <summary>
        /// The user should be able to check the thread progress based on the token.
        /// </summary>
        public string Token
        {
            get
            {
                return m_token;
            }
        }

        /// <summary>
        /// Runs the thread by calling the Main method
        /// </summary>
        /// <param name="data"></param>
        private void Run(object data)
        {
            // The state is set on the worker thread, so a poll made right after Start can still
            // see NOT_RUNNING.
            m_state = AsynchronousBaseClass_State.PROCESSING;
            try
            {
                MainRoutine();
                m_state = AsynchronousBaseClass_State.FINISHED;
            }
            catch (Exception e)
            {
                // Errors are kept as the message and a FAILED state for pollers, and are not
                // rethrown from the worker thread.
                if (e is ThreadAbortException && m_state == AsynchronousBaseClass_State.CANCELLED)
                {
                    return;
                }
                m_errorMessage = e.Message;
                m_state = AsynchronousBaseClass_State.FAILED;
                //output the error through the standard error handler
                ErrorHandler.Standardize(e);
            }
        }

        /// <summary>
        /// Stops the currently running thread, if any
        /// </summary>
        private void Stop()
        {
            if (m_thread != null)
            {
                // Thread.Abort throws ThreadAbortException in the worker; Run's catch then keeps
                // the CANCELLED set by Cancel.
                m_thread.Abort();
                m_thread = null;
            }
        }

        // To override this method. Don't forget handling exceptions.
        protected virtual void MainRoutine()
        {
            m_mainRoutineResult = null;
        }

        // To override this method when extra working should be done in initialization.
        /// <summary>
        /// Begins execution of the asynchronous thread
        /// </summary>
        public virtual void Start()
        {
            m_thread = new Thread(new ParameterizedThreadStart(this.Run));
            // pass the current culture settings to the thread so that fake languages will work properly
            m_thread.CurrentCulture = Thread.CurrentThread.CurrentCulture;
            m_thread.CurrentUICulture = Thread.CurrentThread.CurrentUICulture;

            m_thread.Start();
        }

        /// <summary>
        /// Cancels the currently running thread
        /// </summary>
        public void Cancel()
        {
            // Set before Stop so that a poll during the abort already sees CANCELLED.
            m_state = AsynchronousBaseClass_State.CANCELLED;
            this.Stop();
        }

        // Implement IDisposable.
        public void Dispose()
        {
            this.Stop();
        }
    }

    #endregion

    #region Background Operations for Apply Auto-Versioning Settings To Child Entries

    /// <summary>
    /// Applies the Auto-version Children setting to the specified Folders.
    /// </summary>
    public partial class SetAutoVersionChildrenOperation : AsynchronousBaseClass
    {
        private bool m_value = false;
        private int[] m_folderIds = null;
        private LFSO91Lib.LFDatabase m_lfdb = null;
        private bool m_doSubfolders = false;
        private int m_numFoldersToProcess = 0;
        //count of folders processed so far
        private List<int> m_processedFolders;
        //folders that we tried to modify but could not. They do not count against completion. They should be reported as warnings.
        private List<int> m_failedFolders;

        /// <summary>
        /// It will automatically call Start() to begin the operation.
        /// </summary>
        /// <param name="lfdb"></param>
        /// <param name="folderIds"></param>
        /// <param name="newValue"></param>
        /// <param name="applyToSubfolders"></param>
        public SetAutoVersionChildrenOperation(LFSO91Lib.LFDatabase lfdb, int[] folderIds, bool newValue, bool applyToSubfolders)
            : base(null)
        {
            m_lfdb = lfdb;
            m_folderIds = folderIds;
            m_value = newValue;
            m_doSubfolders = applyToSubfolders;
            // Starts as the count of root folders; MainRoutine adds subfolder counts when
            // subfolders are included.
            m_numFoldersToProcess = m_folderIds.Length;
            m_processedFolders = new List<int>();
            m_failedFolders = new List<int>();

            // Start runs at the end of the constructor, after every field is set, because
            // MainRoutine reads those fields on the new thread.
            base.Start();
        }

        public override AsynchronousBaseClassResult Result
        {
            // A new snapshot is built on each poll, so progress reflects the counters at the time
            // of the call.
            get
            {
                //updating the progress
                return new SetAutoVersionChildrenResult(this);
            }
        }

        /// <summary>
        /// Applies the Auto-versioning setting to the specified folders, either just to the folders or their subfolders recursively
        /// </summary>
        protected override void MainRoutine()
        {
            List<LFFolder> targetFolders = new List<LFFolder>();
            try
            {
                //resolve the entries by id. 
                foreach (int folderId in m_folderIds)
                {
                    try
                    {
                        // A failed lookup puts the id in m_failedFolders but not in
                        // m_processedFolders, so that folder never counts towards completion.
                        targetFolders.Add(m_lfdb.GetEntryByID(folderId) as LFFolder);
                    }
                    catch
                    {
                        //object no longer here. 
                        m_failedFolders.Add(folderId);
                        continue;
                    }
                }

                //Only change entries applying to children
                if (m_doSubfolders)
                {
                    //compute number of folders to process
                    foreach (LFFolder lfFolder in targetFolders)
                    {
                        // Stats(true) is taken to include all nested folders, so the total is
                        // roots plus every folder below them, e.g. 2 roots with 5 subfolders in
                        // all gives 7.
                        m_numFoldersToProcess += ((ILFFolderStats)((ILFFolder)lfFolder).get_Stats(true)).NumberOfFolders;
                    }

                    //process everything in the tree
                    foreach (LFFolder lfFolder in targetFolders)
                    {
                        this.AutoVersionRecursive(lfFolder);
                    }
                }
                else
                {
                    foreach (LFFolder lfFolder in targetFolders)
                    {
                        this.AutoVersionSingle(lfFolder);
                    }
                }
            }
            finally
            {
                //dispose root folders. None of the child folders are disposed because it doesn't seem to work right
                foreach (LFFolder targetFolder in targetFolders)
                {
                    try
                    {
                        targetFolder.Dispose();
                    }
                    catch { }
                }
            }
        }

        //This is specifically in an attempt to NOT dispose of the lfFolder that was passed in
        private void AutoVersionSingle(LFSO91Lib.ILFFolder folder)
        {
            try
            {
                folder.AutoVersionChildren = m_value;
                folder.Update();
            }
            catch
            {
                // A failed update is recorded as failed and, through finally, also as processed,
                // so progress can still reach 100%.
                m_failedFolders.Add(folder.ID);
            }
            finally
            {
                m_processedFolders.Add(folder.ID);
            }
        }

        // This does not dispose of the folder passed in - you must do this manually.
        private void AutoVersionRecursive(LFSO91Lib.ILFFolder folder)
        {
            LFSO91Lib.ILFCollection children = null;

            // The parent is updated before its children are opened, so each folder counts once, in
            // tree order.
            this.AutoVersionSingle(folder);

            //recurse
            if ((children = folder.GetChildren()) != null)
            {
                foreach (ILFEntry obj in children)
                {
                    try
                    {
                        LFSO91Lib.ILFFolder lfSubFolder = null;
                        if ((lfSubFolder = obj as LFSO91Lib.ILFFolder) != null)
                        {
                            try
                            {
                                // The same child is reached as both lfSubFolder and obj, so it
                                // gets Dispose twice; each call has its own empty catch.
                                AutoVersionRecursive(lfSubFolder);
                            }
                            finally
                            {
                                try
                                {
                                    lfSubFolder.Dispose();
                                }
                                catch { }
                            }
                        }
                    }
                    finally
                    {
                        try
                        {
                            obj.Dispose();
                        }
                        catch { }
                    }
                }
                try
                {
                    children.Dispose();
                }
                catch { }
            }
        }

        private class SetAutoVersionChildrenResult : AsynchronousBaseClassResult
        {
            internal SetAutoVersionChildrenResult(SetAutoVersionChildrenOperation op)
                : base(op)
            {
                // result object is serialized into a JSON object in the task execution web service
                SetAutoVersionChildrenInnerResult result = new SetAutoVersionChildrenInnerResult(op);
                this.Result = result;

                // Example: 3 of 7 processed gives 42; the float is truncated, not rounded. With
                // zero folders to process the division gives NaN, and the int cast then yields an
                // undefined value.
                this.PercentComplete = (int)(((float)(result.ProcessedCount) / (float)(result.ToProcessCount)) * 100);
            }

            private class SetAutoVersionChildrenInnerResult
            {
                /// <summary>
                /// Num entries to process. This is not guaranteed to change after the initial value is computed.
                /// </summary>
                public int ToProcessCount { get; private set; }

                /// <summary>
                /// This is the number of processed entries (regardless of success / failure after the attempt)
                /// </summary>
                public int ProcessedCount { get; private set; }

                /// <summary>
                /// This is the number of folders that could not be modified
                /// </summary>
                public int FailedCount { get; private set; }

                internal SetAutoVersionChildrenInnerResult(SetAutoVersionChildrenOperation op)
                {
                    // These counts are read from the worker's lists while it may still be writing
                    // to them, so they can be one step behind.
                    this.ToProcessCount = op.m_numFoldersToProcess;
                    this.ProcessedCount = op.m_processedFolders.Count;
                    this.FailedCount = op.m_failedFolders.Count;
                }
            }
        }
    }

    #endregion
}
