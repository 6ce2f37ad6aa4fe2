using System;
using System.Collections.Generic;
using System.Reflection;
using System.Diagnostics;
using System.Text;
using System.Threading;

using System.Web;
using System.Globalization;


namespace Obnevio.WebAccess.Common.Scanning
{

    /// <summary>
    /// This class is used to manage trace output for web scanning.
    /// </summary>
    public class ScanningDebug : IDisposable
    {

        #region Fields

        private static bool alwaysTrace = false;

        /// <summary>
        /// The trace switch for scanning actions.
        /// </summary>
        public static BooleanSwitch ScanningTraceSwitch = new BooleanSwitch("Scanning Trace", "Basic Method Tracing for Web Scanning");

        /// <summary>
        /// The verbose trace switch.  Include method parameters.
        /// </summary>
        public static BooleanSwitch ExtendedScanningTraceSwitch = new BooleanSwitch("Scanning Trace Extended", "Extended Method Tracing for Web Scanning");

        /// <summary>
        /// Include timer data.
        /// </summary>
        public static BooleanSwitch TimerScanningTraceSwitch = new BooleanSwitch("Scanning Trace Timer", "Timer Method Tracing for Web Scanning");

        /// <summary>
        /// Hide data that might contain sensitive information
        /// </summary>
        private static ScrubSwitch ScrubOutputSwitch = new ScrubSwitch("Scanning Trace Protect Data", "Hide data that might contain sensitive information");

        /// <summary>
        /// Meth or class being called
        /// </summary>
        private MethodBase method = null;

        /// <summary>
        /// Stack trace of arguments called; used to obtain method name
        /// </summary>
        private StackTrace st = null;

        /// <summary>
        /// Frame being currently processed; used to obtain method name
        /// </summary>
        private StackFrame frame = null;

        /// <summary>
        /// Array of parameter info
        /// </summary>
        private ParameterInfo[] piArr = null;

        /// <summary>
        /// Number of scanning calls on the stack. 
        /// </summary>
        private int depth = 0;

        /// <summary>
        /// A debug context stack in which to track the debugging context.
        /// </summary>
        [ThreadStatic]
        private static Stack<ScanningDebug> DebugContextQueue;

        /// <summary>
        /// Indicates if the user session is being traced for performance.
        /// </summary>
        private bool performanceTrace = false;

        /// <summary>
        /// Content to show for trace diagnostics.
        /// </summary>
        private StringBuilder resultTrace = null;

        /// <summary>
        /// Record timing info for this method
        /// </summary>
        private ScanningStopWatch methodStopWatch = null;

        /// <summary>
        /// The result of a call
        /// </summary>
        private ScanningResult result = ScanningResult.Default;

        /// <summary>
        /// A list of stopwatches in this context.
        /// </summary>
        private List<ScanningStopWatch> stopWatches = new List<ScanningStopWatch>();

        #endregion

        #region Properties

        /// <summary>
        /// Sensitive data and messages can be masked from the debug output.  By default, 
        /// low is used.
        /// </summary>
        public static DebugScrubLevel ScrubOutput
        {
            // A session flag set by ProcessNegotationOptions forces High and overrides the
            // configured switch level for that session.
            get
            {
                if (HttpContext.Current != null &&
                    HttpContext.Current.Session != null &&
                    HttpContext.Current.Session["ScanningScrubTrace"] != null)
                {
                    return DebugScrubLevel.High;
                }

                return ScrubOutputSwitch.ScrubLevel;
            }
        }

        #endregion

        /// <summary>
        /// Represents a custom Switch with a scrub level.
        /// </summary>
        private class ScrubSwitch : Switch
        {
            public ScrubSwitch(string displayName, string description)
                : base(displayName, description)
            { }
            public ScrubSwitch(string displayName, string description, string defaultSwitchValue)
                : base(displayName, description, defaultSwitchValue)
            { }

            /// <summary>
            /// A numeric setting is clamped to 0..High (2), so "7" becomes 2 and "-1" becomes 0. A
            /// non-numeric value falls back to the base Switch handling.
            /// </summary>
            protected override void OnValueChanged()
            {
                int level;

                if (int.TryParse(Value, out level))
                {
                    if (level < 0)
                    {
                        level = 0;
                    }
                    else if (level >(int)DebugScrubLevel.High)
                    {
                        level =(int)DebugScrubLevel.High;
                    }

                    SwitchSetting = level;
                }
                else
                {
                    base.OnValueChanged();
                }
            }

            /// <summary>
            /// Sensitive data and messages can be masked from the debug output.
            /// </summary>
            public DebugScrubLevel ScrubLevel
            {
                get
                {
                    return (DebugScrubLevel)SwitchSetting;
                }
            }
        }

        #region Methods

        /// <summary>
        /// This method is called when scanning negotiation is finished to handle
        /// the negotiation options that were set.
        /// </summary>
        /// <param name="options"></param>
        public static void ProcessNegotationOptions(ScanningNegotiationFlags options)
        {
            try
            {
                // Reconnection attempts are ignored, so a reconnect never changes the trace flags
                // already held in the session.
                if ((options & ScanningNegotiationFlags.ReconnectionAttempt) != ScanningNegotiationFlags.ReconnectionAttempt) // for normal first time calls
                {
                    if ((options & ScanningNegotiationFlags.DiagnosticsMode) == ScanningNegotiationFlags.DiagnosticsMode)
                    {
                        HttpContext.Current.Session["ScanningSessionTrace"] = true;

                        // Performance mode counts only together with diagnostics mode.
                        if ((options & ScanningNegotiationFlags.PerformanceMode) == ScanningNegotiationFlags.PerformanceMode)
                        {
                            HttpContext.Current.Session["ScanningPerformanceTrace"] = true;
                        }
                    }

                    if ((options & ScanningNegotiationFlags.SensitiveTrace) == ScanningNegotiationFlags.SensitiveTrace)
                    {
                        HttpContext.Current.Session["ScanningScrubTrace"] = true;
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
            }
        }

        /// <summary>
        /// Called when a method is entered.  Used to trace messages.
        /// </summary>
        /// <param name="functionParams"></param>
        public ScanningDebug(params object[] functionParams)
        {
            ScanningPerformance.NotifyScanningCall();

            // The stack is ThreadStatic, so an initializer would run for one thread only; it is
            // therefore created on demand here.
            if (DebugContextQueue == null)
            {
                DebugContextQueue = new Stack<ScanningDebug>();
            }

            DebugContextQueue.Push(this);

            if (HttpContext.Current != null &&
                HttpContext.Current.Session != null &&
                HttpContext.Current.Session["ScanningSessionTrace"] != null)
            {
                resultTrace = new StringBuilder();
                performanceTrace = (HttpContext.Current.Session["ScanningPerformanceTrace"] != null);
            }

            if (ScanningTraceSwitch.Enabled || alwaysTrace || resultTrace != null)
            {
                st = new StackTrace();
                // Frame 1 is the method that created this object, not this constructor.
                frame = st.GetFrame(1);
                method = frame.GetMethod();

                if ((TimerScanningTraceSwitch.Enabled || performanceTrace))
                {
                    methodStopWatch = StartStopWatch(method.Name);
                }

                // Read after the push, so the outermost traced call has depth 1 and gets one tab.
                depth = DebugContextQueue.Count;

                LogScanningIntoFunction(this, functionParams);
            }
        }

        /// <summary>
        /// Add a time to record.
        /// </summary>
        /// <param name="message"></param>
        public ScanningStopWatch StartStopWatch(string message)
        {
            ScanningStopWatch isw = new ScanningStopWatch(message);

            stopWatches.Add(isw);

            return isw;
        }

        #region IDisposable

        /// <summary>
        /// Called when method is exited
        /// </summary>
        public void Dispose()
        {
            // The leave message is written before the pop, while this context is still the top of
            // the stack.
            LogScanningLeaveFunction(this);

            if (DebugContextQueue != null && DebugContextQueue.Count > 0)
            {
                DebugContextQueue.Pop();
            }

            // The collected session trace is handed back to the client through the result. If the
            // result has been set to null, the trace is dropped.
            if (resultTrace != null && result != null)
            {
                result.Trace = resultTrace.ToString();
            }
        }

        #endregion

        /// <summary>
        /// This is the result of an operation.
        /// </summary>
        public ScanningResult Result
        {
            get { return result; }
            set { result = value; }
        }

        #region Debug.Output Helpers

        /// <summary>
        /// Log a simple scanning message passing a hardcoded message or formatted message string.
        /// This will log the method name the message was called from and the message in 
        /// the appropriate format.
        /// </summary>
        /// <param name="message"></param>
        /// <param name="formatArgs"></param>
        public static void LogScanningMessage(string message, params object[] formatArgs)
        {
            ScanningDebug debug = null;

            try
            {
                debug = DebugContextQueue.Peek();
            }
            catch { }

            if (debug == null || debug.method == null) return;

            StringBuilder sb = new StringBuilder();
            AppendHeader(debug, sb);
            AppendMethod(debug, sb);
            sb.Append("Message: ");

            // Without arguments the message is appended as is, so braces in a plain message are
            // not parsed as format items.
            if (formatArgs.Length == 0)
            {
                sb.Append(message);
            }
            else
            {
                sb.AppendFormat(message, formatArgs);
            }
            AppendFooter(debug, sb);
            Write(debug, sb);
        }

        /// <summary>
        /// This is a convenience method for creating a ScanningStopWatch from within your class.  If the 
        /// runtime is not in Scanning trace mode for the session, a dummy ScanningStopWatch is
        /// returned.
        /// </summary>
        /// <param name="message"></param>
        public static ScanningStopWatch StartStopWatchContext(string message)
        {
            ScanningDebug debug = null;

            try
            {
                debug = DebugContextQueue.Peek();
            }
            catch { }

            if (debug == null)
            {
                return new ScanningStopWatch(message);
            }

            return debug.StartStopWatch(message);
        }

        #endregion

        #region Private Members

        /// <summary>
        /// Writes debugging information to Debug Output as well as appending it to the result
        /// that is returned.
        /// </summary>
        /// <param name="debug"></param>
        /// <param name="debugMessage"></param>
        static private void Write(ScanningDebug debug, StringBuilder debugMessage)
        {
            string tabs = string.Empty;

            for (int i = 0; i < debug.depth; i++)
            {
                tabs += "\t";
            }

            debugMessage.Replace(Environment.NewLine, Environment.NewLine + tabs);

            Logger.LogLevel logLevel = Logger.LogLevel.Debug;

            if (debug.result != null &&
                !debug.result.Success)
            {
                Logger.LogMessage(Logger.LogLevel.Critical, debugMessage.ToString());
                logLevel = Logger.LogLevel.Important;
            }

            if (ScanningTraceSwitch.Enabled || alwaysTrace)
            {
                Logger.TraceMessage(logLevel, "Web Scanning Listener", debugMessage.ToString());
            }

            if (debug.resultTrace != null)
            {
                if (debug.resultTrace.Length > 0)
                {
                    debug.resultTrace.AppendLine();
                }

                debug.resultTrace.Append(debugMessage.ToString());
            }
        }

        /// <summary>
        /// Logs information to a buffer on entry to the method.
        /// </summary>
        /// <param name="debug"></param>
        /// <param name="functionParams"></param>
        static private void LogScanningIntoFunction(ScanningDebug debug, params object[] functionParams)
        {
            StringBuilder sb = new StringBuilder();

            AppendHeader(debug, sb);
            AppendMethod(debug, sb);

            sb.AppendLine("Entering Method");

            // Parameter names come from reflection and are paired with values by position, so they
            // are written only when the counts match; a mismatch skips them silently.
            if (ExtendedScanningTraceSwitch.Enabled || alwaysTrace || debug.resultTrace != null)
            {
                if (functionParams.Length > 0)
                {
                    debug.piArr = debug.method.GetParameters();

                    if (debug.piArr.Length == functionParams.Length)
                    {
                        sb.AppendLine("Parameters:");

                        for (int i = 0; i < debug.piArr.Length; i++)
                        {
                            ParameterInfo paramInfo = debug.piArr[i];

                            sb.AppendFormat("Parameter: {0}", paramInfo.Name);
                            sb.AppendLine();

                            sb.Append("Value: ");
                            FormatParameterValue(sb, functionParams[i]);
                        }
                    }
                }
            }

            AppendFooter(debug, sb);

            Write(debug, sb);
        }

        /// <summary>
        /// Appends information to a buffer on exit to the method.
        /// </summary>
        /// <param name="debug"></param>
        static private void LogScanningLeaveFunction(ScanningDebug debug)
        {
            if (ScanningTraceSwitch.Enabled || alwaysTrace || debug.resultTrace != null)
            {
                StringBuilder sb = new StringBuilder();

                AppendHeader(debug, sb);
                AppendMethod(debug, sb);

                sb.Append("Leaving Method");
                sb.AppendLine();

                // Results are shown whenever a call fails, even without extended tracing.
                if (ExtendedScanningTraceSwitch.Enabled || alwaysTrace || (debug.result != null && !debug.result.Success) || debug.resultTrace != null)
                {
                    if (debug.result != null)
                    {
                        sb.Append("Result:");
                        sb.AppendLine();
                        debug.result.FormatResultForDebugOutput(sb);
                    }
                }

                AppendFooter(debug, sb);
                // Timers come after the footer and also stop the method's own stopwatch.
                AppendTimers(debug, sb);
                Write(debug, sb);
            }
        }

        /// <summary>
        /// When called with a function's parameters, this method will 
        /// format the object data based on its type.
        /// </summary>
        /// <param name="sb"></param>
        /// <param name="p"></param>
        static public void FormatParameterValue(StringBuilder sb, object p)
        {
            if (p == null)
            {
                sb.Append("NULL");
            }
            else if (p is System.Collections.ICollection)
            {
                System.Collections.ArrayList data = new System.Collections.ArrayList(p as System.Collections.ICollection);

                sb.AppendFormat("Count: {0}", data.Count);
                sb.AppendLine();

                FormatEnumeratedParameterValue(sb, p as System.Collections.ICollection);
            }
            else
            {
                IDebugOutput debugOutput = p as IDebugOutput;
                string paramOutput = string.Empty;

                if (debugOutput != null)
                {
                    paramOutput = debugOutput.ToString();
                }
                else
                {
                    paramOutput = p.ToString();
                }

                if (ScrubOutput == DebugScrubLevel.High)
                {
                    paramOutput = FormatSensitive(paramOutput);
                }

                sb.Append(paramOutput);
            }

            sb.AppendLine();
        }

        /// <summary>
        /// This is used by FormatParameterValue to enumerate data objects
        /// and output their data.
        /// </summary>
        /// <param name="sb"></param>
        /// <param name="value"></param>
        static private void FormatEnumeratedParameterValue(StringBuilder sb, System.Collections.ICollection value)
        {
            int i = 0;

            foreach (object o in value)
            {
                sb.AppendFormat("Index {0}: ", i++);
                FormatParameterValue(sb, o);
            }
        }

        static private void AppendMethod(ScanningDebug debug, StringBuilder debugMessage)
        {
            debugMessage.AppendFormat("Method: {0}::{1}", debug.method.DeclaringType.FullName, debug.method.Name);
            debugMessage.AppendLine();
        }

        static private void AppendHeader(ScanningDebug debug, StringBuilder sb)
        {
            sb.AppendLine("----Scanning Trace----");
        }

        static private void AppendFooter(ScanningDebug debug, StringBuilder debugMessage)
        {
            debugMessage.AppendLine("----Scanning Trace (Footer)----");
            debugMessage.AppendFormat("Timestamp (UTC): {0}", DateTime.UtcNow);
            debugMessage.AppendLine();
            debugMessage.AppendFormat("Culture: {0}", CultureInfo.CurrentUICulture);
            debugMessage.AppendLine();

            // Reading the domain name can throw in some hosting contexts, so the plain user name
            // is used as a fallback.
            try
            {
                debugMessage.AppendFormat("User: {0}\\{1}", Environment.UserDomainName, Environment.UserName);
            }
            catch
            {
                debugMessage.AppendFormat("User: {0}", Environment.UserName);
            }

            debugMessage.AppendLine();
            debugMessage.AppendFormat("Thread Id: {0}", Thread.CurrentThread.ManagedThreadId);
            debugMessage.AppendLine();
            // The hash tells apart the enter and leave blocks of separate contexts on the same
            // thread.
            debugMessage.AppendFormat("Hash: {0}", debug.GetHashCode());
            debugMessage.AppendLine();
        }

        /// <summary>
        /// This appends timing information to the debug output
        /// </summary>
        /// <param name="debug"></param>
        /// <param name="debugMessage"></param>
        static private void AppendTimers(ScanningDebug debug, StringBuilder debugMessage)
        {
            if (TimerScanningTraceSwitch.Enabled || debug.performanceTrace)
            {
                if (debug.methodStopWatch != null)
                {
                    debug.methodStopWatch.Stop();
                }

                if (debug.stopWatches.Count > 0)
                {
                    debugMessage.AppendLine("Stop watches:");
                    foreach (ScanningStopWatch stopWatch in debug.stopWatches)
                    {
                        debugMessage.AppendLine(stopWatch.ToString());
                    }
                }
            }
        }
        #endregion

        #region Sensitive Data

        /// <summary>
        /// Formats data into a sensitive blocked method.
        /// </summary>
        /// <param name="data"></param>
        static public string FormatSensitive(string data)
        {
            return "<*****>";
        }

        /// <summary>
        /// Denotes how data will be blocked when a ScrubSwitch is enabled
        /// </summary>
        public enum DebugScrubLevel
        {
            Low = 0,
            Medium = 1,
            High = 2,
        }

        #endregion

        /// <summary>
        /// Allows individual objects to control the way they are formatted for debug output.
        /// </summary>
        public interface IDebugOutput
        {
            /// <summary>
            /// Redeclares ToString so that implementers mark themselves as formatters for debug
            /// output.
            /// </summary>
            string ToString();
        }
        #endregion

    }
}
