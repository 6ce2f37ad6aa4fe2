/*
 * Links .NET subscriptions to the importer's COM event interface through a connection point. The
 * first add calls Init to find the connection point. Each add advises a new sink helper and stores
 * it, and each remove unadvises the first helper whose delegate equals the handler. All changes to
 * the list happen under a lock on this instance, and removing the last helper releases the
 * connection point.
 */
namespace DocumentProcessor102 {
    using System;
    using System.Collections;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;
    
    
    internal sealed partial class _IDocumentImporterEvents_EventProvider : _IDocumentImporterEvents_Event, IDisposable {
        
        /// <summary>
        /// Weak reference, so the provider does not keep the importer container alive.
        /// </summary>
        private System.WeakReference m_wkConnectionPointContainer;
        
        private ArrayList m_aEventSinkHelpers;
        
        private IConnectionPoint m_ConnectionPoint;
        
        /// <summary>
        /// Runs lazily from the first add, and again after the last remove has reset the fields to
        /// null.
        /// </summary>
        private void Init() {
            IConnectionPoint tmp;
            tmp = null;
            Guid tmpIID;
            // ID of the source interface that FindConnectionPoint looks up.
            tmpIID = new Guid(new byte[] {
                        184,
                        43,
                        206,
                        255,
                        96,
                        216,
                        237,
                        69,
                        131,
                        20,
                        236,
                        200,
                        68,
                        29,
                        37,
                        0});
            ((IConnectionPointContainer)(m_wkConnectionPointContainer.Target)).FindConnectionPoint(ref tmpIID, out tmp);
            this.m_ConnectionPoint = tmp;
            this.m_aEventSinkHelpers = new ArrayList();
        }
        
        /// <summary>
        /// Adding the same handler twice advises two helpers, so it then runs twice for each event.
        /// </summary>
        public void add_PageImported(_IDocumentImporterEvents_PageImportedEventHandler handler) {
            bool tmpLockTaken = false;
            try {
                tmpLockTaken = false;
                System.Threading.Monitor.Enter(this, ref tmpLockTaken);
                if ((m_ConnectionPoint == null)) {
                    Init();
                }
                _IDocumentImporterEvents_SinkHelper helper;
                helper = new _IDocumentImporterEvents_SinkHelper();
                int cookie;
                cookie = 0;
                // The helper is connected before its delegate is set; the helper's null check
                // keeps an early event from failing.
                m_ConnectionPoint.Advise(helper, out cookie);
                helper.m_dwCookie = cookie;
                helper.m_PageImportedDelegate = handler;
                m_aEventSinkHelpers.Add(helper);
            }
            finally {
                if (tmpLockTaken) {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }
        
        /// <summary>
        /// Only the first matching helper is unadvised; a null list or an unknown handler leaves
        /// everything unchanged.
        /// </summary>
        public void remove_PageImported(_IDocumentImporterEvents_PageImportedEventHandler handler) {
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
                            _IDocumentImporterEvents_SinkHelper helper;
                            helper = ((_IDocumentImporterEvents_SinkHelper)(m_aEventSinkHelpers[i]));
                            if (((helper.m_PageImportedDelegate != null) 
                                        && (helper.m_PageImportedDelegate.Equals(handler) == true))) {
                                m_aEventSinkHelpers.RemoveAt(i);
                                m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                                // len was taken before RemoveAt, so len <= 1 means this was the
                                // last subscriber. In that case the connection point is released
                                // and the next add runs Init again.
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
        /// Casting here makes a container without IConnectionPointContainer fail at construction.
        /// </summary>
        public _IDocumentImporterEvents_EventProvider(object container) {
            this.m_wkConnectionPointContainer = new System.WeakReference(((IConnectionPointContainer)(container)), false);
        }
        
        /// <summary>
        /// Calls Finalize itself and then stops the garbage collector from finalizing again.
        /// </summary>
        public void Dispose() {
            this.Finalize();
            System.GC.SuppressFinalize(this);
        }
    }
}
