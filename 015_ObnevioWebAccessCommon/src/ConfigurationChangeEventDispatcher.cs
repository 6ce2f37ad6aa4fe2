/*
 * Lets objects subscribe to a dispatcher's event without being kept alive by it, and provides one
 * process-wide dispatcher for configuration changes. AddWeakDelegate holds the target through a
 * WeakReference inside a private WeakDelegate, and that wrapper's own handler is what joins
 * EventOccurred. BroadcastEvent raises the event synchronously to every handler, weak or not.
 * ConfigurationChangeEventDispatcher is a singleton whose parameterless BroadcastEvent sends null
 * event args.
 */
using System;
using System.Reflection;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;

namespace Obnevio.WebAccess.Common
{
    public abstract class EventDispatcher
    {
        public event EventHandler EventOccurred;

        public void AddWeakDelegate(object eventHandler, MethodInfo handlerFunc)
        {
            // The WeakDelegate is not stored here; it stays reachable only through the delegate it
            // adds to EventOccurred, while its target is held weakly.
            new WeakDelegate(eventHandler, handlerFunc, this);
        }

        protected void BroadcastEvent(EventArgs args)
        {
            if (EventOccurred != null)
            {
                EventOccurred(this, args);
            }
        }

        private class WeakDelegate
        {
            private WeakReference weakTargetRef;
            private MethodInfo callback;
            private EventDispatcher m_source;

            internal WeakDelegate(object eventTarget, MethodInfo handlerFunc, EventDispatcher source)
            {
                weakTargetRef = new WeakReference(eventTarget, false);
                m_source = source;
                callback = handlerFunc;

                Attach();
            }

            private void Attach()
            {
                m_source.EventOccurred += EventOccurred;
            }

            private void EventOccurred(object sender, EventArgs args)
            {
                try
                {
                    callback.Invoke(weakTargetRef.Target, new object[] { sender, args });
                }
                catch (Exception)
                {
                    // Any exception unsubscribes this wrapper for good, including the one Invoke
                    // throws once the target has been collected and Target is null.
                    m_source.EventOccurred -= EventOccurred;
                }
            }

        }

    }

    public class ConfigurationChangeEventDispatcher : EventDispatcher
    {
        private static ConfigurationChangeEventDispatcher s_Instance = new ConfigurationChangeEventDispatcher();


        private ConfigurationChangeEventDispatcher()
        {
        }

        public static ConfigurationChangeEventDispatcher Instance
        {
            get
            {
                return s_Instance;
            }
        }

        public void BroadcastEvent()
        {
            this.BroadcastEvent(null);
        }
    }
}
