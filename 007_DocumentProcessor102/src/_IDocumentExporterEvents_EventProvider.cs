/*
 * Turns .NET event subscriptions into COM connection-point advisements for the exporter's event
 * interface. The first add finds the connection point on the container through Init. Each add then
 * creates its own sink helper, advises it and stores it in a list, and each remove unadvises the
 * first helper whose delegate equals the handler. Both events share one connection point and one
 * helper list, and every add and remove locks on this instance. Removing the last helper releases
 * the connection point, so a later add starts again with Init.
 */
namespace DocumentProcessor102 {
    using System;
    using System.Collections;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;
    
    
    internal sealed partial class _IDocumentExporterEvents_EventProvider : _IDocumentExporterEvents_Event, IDisposable {
        
        /// <summary>
        /// Held weakly so the provider does not keep the COM container alive; Init needs the target
        /// to still exist when it runs.
        /// </summary>
        private System.WeakReference m_wkConnectionPointContainer;
        
        /// <summary>
        /// One helper per subscription, whichever event it is for; a helper carries only the
        /// delegate for the event it was added for.
        /// </summary>
        private ArrayList m_aEventSinkHelpers;
        
        /// <summary>
        /// Null both before the first subscription and after the last one is removed; add checks it
        /// to decide whether Init must run.
        /// </summary>
        private IConnectionPoint m_ConnectionPoint;
        
        /// <summary>
        /// Looks up the connection point for the event interface on the container and starts a
        /// fresh, empty helper list.
        /// </summary>
        private void Init() {
            IConnectionPoint tmp;
            tmp = null;
            Guid tmpIID;
            // Interface ID of the source interface; it is passed by ref because
            // FindConnectionPoint takes it that way.
            tmpIID = new Guid(new byte[] {
                        117,
                        165,
                        135,
                        213,
                        206,
                        61,
                        111,
                        66,
                        135,
                        57,
                        39,
                        27,
                        108,
                        51,
                        67,
                        114});
            ((IConnectionPointContainer)(m_wkConnectionPointContainer.Target)).FindConnectionPoint(ref tmpIID, out tmp);
            this.m_ConnectionPoint = tmp;
            this.m_aEventSinkHelpers = new ArrayList();
        }
        
        /// <summary>
        /// Each call advises a new helper, so adding the same handler twice makes two advisements,
        /// and the handler then runs twice per event.
        /// </summary>
        public void add_PageExported(_IDocumentExporterEvents_PageExportedEventHandler handler) {
            bool tmpLockTaken = false;
            try {
                tmpLockTaken = false;
                // The lockTaken flag lets the finally block release the monitor only if it was
                // actually acquired.
                System.Threading.Monitor.Enter(this, ref tmpLockTaken);
                if ((m_ConnectionPoint == null)) {
                    Init();
                }
                _IDocumentExporterEvents_SinkHelper helper;
                helper = new _IDocumentExporterEvents_SinkHelper();
                int cookie;
                cookie = 0;
                // Advise runs before the delegate is stored, so an event fired in that gap reaches
                // a helper with a null delegate and is ignored. If Advise throws, the helper is
                // never added to the list.
                m_ConnectionPoint.Advise(helper, out cookie);
                // The cookie is kept so that remove can later pass it to Unadvise.
                helper.m_dwCookie = cookie;
                helper.m_PageExportedDelegate = handler;
                m_aEventSinkHelpers.Add(helper);
            }
            finally {
                if (tmpLockTaken) {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }
        
        /// <summary>
        /// Removes one subscription only: the first helper whose PageExported delegate equals the
        /// handler. An unmatched handler, or a list that is null because nothing is subscribed,
        /// changes nothing.
        /// </summary>
        public void remove_PageExported(_IDocumentExporterEvents_PageExportedEventHandler handler) {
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
                            _IDocumentExporterEvents_SinkHelper helper;
                            helper = ((_IDocumentExporterEvents_SinkHelper)(m_aEventSinkHelpers[i]));
                            // Helpers added for InvalidChecksum have a null PageExported delegate,
                            // so the null test skips them.
                            if (((helper.m_PageExportedDelegate != null) 
                                        && (helper.m_PageExportedDelegate.Equals(handler) == true))) {
                                // The helper comes out of the list before Unadvise, so the list no
                                // longer holds it even if Unadvise throws.
                                m_aEventSinkHelpers.RemoveAt(i);
                                m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                                // len is the count before RemoveAt, so len <= 1 means the list is
                                // now empty. For example, with one subscriber len is 1, the
                                // connection point is released and both fields are nulled. With
                                // three subscribers len is 3, two helpers remain and the
                                // connection stays open.
                                if ((len <= 1)) {
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                    m_ConnectionPoint = null;
                                    m_aEventSinkHelpers = null;
                                }
                                // Stops after the first match, so a handler added twice needs two
                                // removes.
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
        /// Works the same way as add_PageExported, but the helper holds only the InvalidChecksum
        /// delegate, in the same list and on the same connection point.
        /// </summary>
        public void add_InvalidChecksum(_IDocumentExporterEvents_InvalidChecksumEventHandler handler) {
            bool tmpLockTaken = false;
            try {
                tmpLockTaken = false;
                System.Threading.Monitor.Enter(this, ref tmpLockTaken);
                if ((m_ConnectionPoint == null)) {
                    Init();
                }
                _IDocumentExporterEvents_SinkHelper helper;
                helper = new _IDocumentExporterEvents_SinkHelper();
                int cookie;
                cookie = 0;
                m_ConnectionPoint.Advise(helper, out cookie);
                helper.m_dwCookie = cookie;
                helper.m_InvalidChecksumDelegate = handler;
                m_aEventSinkHelpers.Add(helper);
            }
            finally {
                if (tmpLockTaken) {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }
        
        /// <summary>
        /// Works the same way as remove_PageExported, matching on the InvalidChecksum delegate. The
        /// len check counts helpers of both events, so the connection closes only when no
        /// subscription of either kind is left.
        /// </summary>
        public void remove_InvalidChecksum(_IDocumentExporterEvents_InvalidChecksumEventHandler handler) {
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
                            _IDocumentExporterEvents_SinkHelper helper;
                            helper = ((_IDocumentExporterEvents_SinkHelper)(m_aEventSinkHelpers[i]));
                            if (((helper.m_InvalidChecksumDelegate != null) 
                                        && (helper.m_InvalidChecksumDelegate.Equals(handler) == true))) {
                                m_aEventSinkHelpers.RemoveAt(i);
                                m_ConnectionPoint.Unadvise(helper.m_dwCookie);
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
        /// The container must implement IConnectionPointContainer, because the cast runs here
        /// rather than being deferred to Init.
        /// </summary>
        public _IDocumentExporterEvents_EventProvider(object container) {
            this.m_wkConnectionPointContainer = new System.WeakReference(((IConnectionPointContainer)(container)), false);
        }
        
        /// <summary>
        /// Runs Finalize directly, then SuppressFinalize stops the garbage collector from running
        /// it again.
        /// </summary>
        public void Dispose() {
            this.Finalize();
            System.GC.SuppressFinalize(this);
        }
    }
}
