/*
 * Maps .NET DocProcessed subscriptions onto the import engine's COM connection point. Init finds
 * the connection point lazily on the first add. Each add then advises a new sink helper and
 * records it, and each remove unadvises the first helper with an equal delegate. Add and remove
 * lock on this instance, and the connection point is released once no helpers are left.
 */
namespace DocumentProcessor102 {
    using System;
    using System.Collections;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;
    
    
    internal sealed partial class _IImportEngineEvents_EventProvider : _IImportEngineEvents_Event, IDisposable {
        
        /// <summary>
        /// Held weakly, so the provider does not stop the engine container from being collected.
        /// </summary>
        private System.WeakReference m_wkConnectionPointContainer;
        
        private ArrayList m_aEventSinkHelpers;
        
        private IConnectionPoint m_ConnectionPoint;
        
        /// <summary>
        /// Sets up the connection point and a new helper list; it runs only while m_ConnectionPoint
        /// is null.
        /// </summary>
        private void Init() {
            IConnectionPoint tmp;
            tmp = null;
            Guid tmpIID;
            // Source interface ID passed by ref to FindConnectionPoint.
            tmpIID = new Guid(new byte[] {
                        74,
                        208,
                        13,
                        160,
                        251,
                        6,
                        14,
                        67,
                        151,
                        209,
                        224,
                        235,
                        132,
                        12,
                        194,
                        164});
            ((IConnectionPointContainer)(m_wkConnectionPointContainer.Target)).FindConnectionPoint(ref tmpIID, out tmp);
            this.m_ConnectionPoint = tmp;
            this.m_aEventSinkHelpers = new ArrayList();
        }
        
        /// <summary>
        /// Every call creates and advises a separate helper, even for a handler that is already
        /// subscribed.
        /// </summary>
        public void add_DocProcessed(_IImportEngineEvents_DocProcessedEventHandler handler) {
            bool tmpLockTaken = false;
            try {
                tmpLockTaken = false;
                System.Threading.Monitor.Enter(this, ref tmpLockTaken);
                if ((m_ConnectionPoint == null)) {
                    Init();
                }
                _IImportEngineEvents_SinkHelper helper;
                helper = new _IImportEngineEvents_SinkHelper();
                int cookie;
                cookie = 0;
                // If Advise throws, the helper is never stored and the finally block still
                // releases the lock.
                m_ConnectionPoint.Advise(helper, out cookie);
                helper.m_dwCookie = cookie;
                helper.m_DocProcessedDelegate = handler;
                m_aEventSinkHelpers.Add(helper);
            }
            finally {
                if (tmpLockTaken) {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }
        
        /// <summary>
        /// Scans the list in order and removes only the first helper whose delegate equals the
        /// handler.
        /// </summary>
        public void remove_DocProcessed(_IImportEngineEvents_DocProcessedEventHandler handler) {
            bool tmpLockTaken = false;
            try {
                tmpLockTaken = false;
                System.Threading.Monitor.Enter(this, ref tmpLockTaken);
                if ((m_aEventSinkHelpers != null)) {
                    int len;
                    len = m_aEventSinkHelpers.Count;
                    int i;
                    i = 0;
                    if ((0 < len)) {
                        do  {
                            _IImportEngineEvents_SinkHelper helper;
                            helper = ((_IImportEngineEvents_SinkHelper)(m_aEventSinkHelpers[i]));
                            if (((helper.m_DocProcessedDelegate != null) 
                                        && (helper.m_DocProcessedDelegate.Equals(handler) == true))) {
                                m_aEventSinkHelpers.RemoveAt(i);
                                m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                                // len is the count before removal. Going from 1 to 0 releases the
                                // connection point and nulls both fields; going from 2 to 1 keeps
                                // them.
                                if ((len <= 1)) {
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                    m_ConnectionPoint = null;
                                    m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                            i = (i + 1);
                        }
                        while ((i < len));
                    }
                }
            }
            finally {
                if (tmpLockTaken) {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }
        
        /// <summary>
        /// The container is cast to IConnectionPointContainer immediately, so an object without
        /// that interface fails here.
        /// </summary>
        public _IImportEngineEvents_EventProvider(object container) {
            this.m_wkConnectionPointContainer = new System.WeakReference(((IConnectionPointContainer)(container)), false);
        }
        
        /// <summary>
        /// Finalize runs directly, and SuppressFinalize keeps the GC from running it a second time.
        /// </summary>
        public void Dispose() {
            this.Finalize();
            System.GC.SuppressFinalize(this);
        }
    }
}
