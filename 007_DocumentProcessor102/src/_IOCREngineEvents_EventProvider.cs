/*
 * Connects .NET PageCompleted handlers to the OCR engine's COM event interface. The first add
 * finds the connection point through Init. Each handler gets its own advised sink helper kept in a
 * list, and remove unadvises the first helper with an equal delegate. Updates are serialized by
 * locking on this instance, and the connection point is released when the list empties.
 */
namespace DocumentProcessor102 {
    using System;
    using System.Collections;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;
    
    
    internal sealed partial class _IOCREngineEvents_EventProvider : _IOCREngineEvents_Event, IDisposable {
        
        /// <summary>
        /// Weak reference to the container, so this provider does not extend the container's
        /// lifetime.
        /// </summary>
        private System.WeakReference m_wkConnectionPointContainer;
        
        private ArrayList m_aEventSinkHelpers;
        
        private IConnectionPoint m_ConnectionPoint;
        
        /// <summary>
        /// Called only when m_ConnectionPoint is null: at the first add, or after the last remove.
        /// </summary>
        private void Init() {
            IConnectionPoint tmp;
            tmp = null;
            Guid tmpIID;
            // Interface ID given by ref to FindConnectionPoint.
            tmpIID = new Guid(new byte[] {
                        59,
                        254,
                        244,
                        181,
                        195,
                        239,
                        112,
                        77,
                        153,
                        134,
                        73,
                        48,
                        196,
                        156,
                        202,
                        28});
            ((IConnectionPointContainer)(m_wkConnectionPointContainer.Target)).FindConnectionPoint(ref tmpIID, out tmp);
            this.m_ConnectionPoint = tmp;
            this.m_aEventSinkHelpers = new ArrayList();
        }
        
        /// <summary>
        /// Duplicate handlers are not merged; each add makes another advisement.
        /// </summary>
        public void add_PageCompleted(_IOCREngineEvents_PageCompletedEventHandler handler) {
            bool tmpLockTaken = false;
            try {
                tmpLockTaken = false;
                System.Threading.Monitor.Enter(this, ref tmpLockTaken);
                if ((m_ConnectionPoint == null)) {
                    Init();
                }
                _IOCREngineEvents_SinkHelper helper;
                helper = new _IOCREngineEvents_SinkHelper();
                int cookie;
                cookie = 0;
                // The delegate is stored after Advise; until then the helper ignores any event it
                // receives.
                m_ConnectionPoint.Advise(helper, out cookie);
                helper.m_dwCookie = cookie;
                helper.m_PageCompletedDelegate = handler;
                m_aEventSinkHelpers.Add(helper);
            }
            finally {
                if (tmpLockTaken) {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }
        
        /// <summary>
        /// Removes at most one helper per call, the first whose delegate equals the handler.
        /// </summary>
        public void remove_PageCompleted(_IOCREngineEvents_PageCompletedEventHandler handler) {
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
                            _IOCREngineEvents_SinkHelper helper;
                            helper = ((_IOCREngineEvents_SinkHelper)(m_aEventSinkHelpers[i]));
                            if (((helper.m_PageCompletedDelegate != null) 
                                        && (helper.m_PageCompletedDelegate.Equals(handler) == true))) {
                                m_aEventSinkHelpers.RemoveAt(i);
                                m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                                // len is the count before RemoveAt, so this branch runs when the
                                // final helper goes. For example, 1 helper goes to 0, the
                                // connection point is released and the fields are nulled.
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
        /// Fails at construction if the container lacks IConnectionPointContainer.
        /// </summary>
        public _IOCREngineEvents_EventProvider(object container) {
            this.m_wkConnectionPointContainer = new System.WeakReference(((IConnectionPointContainer)(container)), false);
        }
        
        /// <summary>
        /// Runs Finalize directly, then suppresses GC finalization.
        /// </summary>
        public void Dispose() {
            this.Finalize();
            System.GC.SuppressFinalize(this);
        }
    }
}
