/*
 * Bridges .NET PageTextExtracted subscriptions to the text extractor's COM connection point. Init
 * runs on the first add to find the connection point. Each add then advises a new sink helper and
 * appends it, and each remove unadvises and drops the first helper whose delegate equals the
 * handler. A lock on this instance guards every change, and emptying the list releases the
 * connection point so that Init runs again on the next add.
 */
namespace DocumentProcessor102 {
    using System;
    using System.Collections;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;
    
    
    internal sealed partial class _ITextExtractorEvents_EventProvider : _ITextExtractorEvents_Event, IDisposable {
        
        /// <summary>
        /// Weakly held so the extractor container can still be collected while this provider
        /// exists.
        /// </summary>
        private System.WeakReference m_wkConnectionPointContainer;
        
        private ArrayList m_aEventSinkHelpers;
        
        private IConnectionPoint m_ConnectionPoint;
        
        /// <summary>
        /// Fetches the connection point and resets the helper list; it runs only when no connection
        /// is open.
        /// </summary>
        private void Init() {
            IConnectionPoint tmp;
            tmp = null;
            Guid tmpIID;
            // Source interface ID for the FindConnectionPoint lookup.
            tmpIID = new Guid(new byte[] {
                        87,
                        106,
                        200,
                        155,
                        3,
                        118,
                        222,
                        67,
                        169,
                        246,
                        148,
                        252,
                        126,
                        29,
                        255,
                        160});
            ((IConnectionPointContainer)(m_wkConnectionPointContainer.Target)).FindConnectionPoint(ref tmpIID, out tmp);
            this.m_ConnectionPoint = tmp;
            this.m_aEventSinkHelpers = new ArrayList();
        }
        
        /// <summary>
        /// One helper per call, so subscribing a handler twice delivers each event to it twice.
        /// </summary>
        public void add_PageTextExtracted(_ITextExtractorEvents_PageTextExtractedEventHandler handler) {
            bool tmpLockTaken = false;
            try {
                tmpLockTaken = false;
                System.Threading.Monitor.Enter(this, ref tmpLockTaken);
                if ((m_ConnectionPoint == null)) {
                    Init();
                }
                _ITextExtractorEvents_SinkHelper helper;
                helper = new _ITextExtractorEvents_SinkHelper();
                int cookie;
                cookie = 0;
                // Advise comes before the delegate is stored; the helper's null check covers
                // events that arrive in between.
                m_ConnectionPoint.Advise(helper, out cookie);
                helper.m_dwCookie = cookie;
                helper.m_PageTextExtractedDelegate = handler;
                m_aEventSinkHelpers.Add(helper);
            }
            finally {
                if (tmpLockTaken) {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }
        
        /// <summary>
        /// Unknown handlers and a null list, meaning nothing is subscribed, leave everything
        /// unchanged; otherwise only the first match is removed.
        /// </summary>
        public void remove_PageTextExtracted(_ITextExtractorEvents_PageTextExtractedEventHandler handler) {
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
                            _ITextExtractorEvents_SinkHelper helper;
                            helper = ((_ITextExtractorEvents_SinkHelper)(m_aEventSinkHelpers[i]));
                            if (((helper.m_PageTextExtractedDelegate != null) 
                                        && (helper.m_PageTextExtractedDelegate.Equals(handler) == true))) {
                                m_aEventSinkHelpers.RemoveAt(i);
                                m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                                // len counts the helpers before removal, so len <= 1 means the
                                // list just emptied. In that case the connection point is released
                                // and both fields go back to null.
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
        /// The cast to IConnectionPointContainer happens now, not later in Init.
        /// </summary>
        public _ITextExtractorEvents_EventProvider(object container) {
            this.m_wkConnectionPointContainer = new System.WeakReference(((IConnectionPointContainer)(container)), false);
        }
        
        /// <summary>
        /// Calls Finalize itself, then tells the GC not to finalize again.
        /// </summary>
        public void Dispose() {
            this.Finalize();
            System.GC.SuppressFinalize(this);
        }
    }
}
