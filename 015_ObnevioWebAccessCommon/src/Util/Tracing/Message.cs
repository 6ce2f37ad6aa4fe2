using System;
using System.Collections.Generic;
using System.Threading;

namespace Obnevio.WebAccess.Common.Util.Tracing
{
    /// <summary>
    /// A single logging message.
    /// </summary>
    internal class Message
    {
        /// <summary>
        /// Creates a new Message with the provided message and stack trace policy.
        /// </summary>
        public Message(string msg, bool includeStack)
        {
            this.Msg = msg;
            // Local time, not UTC.
            this.When = DateTime.Now;
            this.ThreadId = Thread.CurrentThread.ManagedThreadId;

            if (includeStack)
            {
                // The stack is captured only on request. Otherwise StackTrace stays null.
                var stack = Environment.StackTrace;

                // process the stack trace to remove entries in the stack we don't care about

                var index = stack.LastIndexOf("Trace.cs");
                // Frames before the last mention of "Trace.cs" are cut off. The kept text starts
                // at that file name, in the middle of its line. A match at position 0 or no match
                // keeps the whole trace.
                if (index > 0)
                {
                    stack = stack.Substring(index);
                }

                if (stack.Length > 1024)
                {
                    // The trace is capped at 1024 characters, so deep stacks lose their outermost
                    // frames.
                    stack = stack.Remove(1024);
                }

                this.StackTrace = stack;
            }
        }

        /// <summary>
        /// A log message.
        /// </summary>
        public string Msg { get; set; }

        /// <summary>
        /// When the message was logged.
        /// </summary>
        public DateTime When { get; private set; }

        /// <summary>
        /// ThreadId of the thread that generated the message.
        /// </summary>
        public int ThreadId { get; private set; }

        /// <summary>
        /// An optional stack trace.
        /// </summary>
        public string StackTrace { get; private set; }
    }
}
