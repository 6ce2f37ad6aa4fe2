/*
 * Provides helpers shared by storage classes: binary serialization of values to byte arrays and
 * back, a byte-array comparison, and debug log messages tagged with the calling class and method.
 * PerformanceLogger times a block from construction to Dispose and then writes one debug message
 * with the collected text and the elapsed milliseconds. Message text is only built when debug
 * logging is enabled, and a logger that collected no text writes nothing.
 */
using Obnevio.WebAccess.Common.Util;
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;

namespace Obnevio.WebAccess.WebStorage
{
    public class PersistentBase
    {
        /// <summary>
        /// This class sets up and runs a <see cref="Stopwatch"/> object to measure time elapsed
        /// (in milliseconds). The caller can use the <see cref="PerformanceLogger.AddMessage(string)"/>
        /// method to add to a log message that will include the time elapsed when the object is disposed.
        /// </summary>
        public class PerformanceLogger : IDisposable
        {
            /// <summary>
            /// Stays null until a message is accepted; Dispose logs only when it is not null.
            /// </summary>
            private String m_message = null;
            private Stopwatch m_stopwatch;

            public PerformanceLogger()
            {
                m_stopwatch = new Stopwatch();
                m_stopwatch.Start();
            }

            public void Dispose()
            {
                m_stopwatch.Stop();
                if (m_message != null)
                {
                    // For example, AddMessage("a") then AddMessage("b") on a block that ran 12 ms
                    // logs "a b (12ms)".
                    StorageEvents.MessageOccurred(LogLevel.Debug, "{0} ({1}ms)", m_message, m_stopwatch.ElapsedMilliseconds);
                }
            }

            /// <summary>
            /// This function adds a message to be included in the log message.
            /// </summary>
            /// <param name="message">The message to be added.</param>
            public void AddMessage(String message)
            {
                if (message == null)
                {
                    return;
                }

                // Returning here keeps m_message null, so nothing is logged at Dispose while debug
                // logging is off.
                if (!StorageEvents.IsMessageLoggingEnabled(LogLevel.Debug))
                {
                    return;
                }

                if (m_message != null)
                {
                    m_message = m_message + " " + message;
                }
                else
                {
                    m_message = message;
                }
            }
        }


        #region Serialize
        /// <summary>
        /// Serializes a value of type <typeparamref name="DataType"/> to a memory stream
        /// </summary>
        public static byte[] Serialize<DataType>(DataType value)
        {
            // A null value becomes null, which Deserialize turns back into default(DataType).
            if (value == null)
            {
                return null;
            }

            using (var memStream = new MemoryStream())
            {
                // BinaryFormatter requires every object in the graph to be marked serializable and
                // throws SerializationException otherwise.
                var binaryFormatter = new BinaryFormatter();
                binaryFormatter.Serialize(memStream, value);
                return memStream.ToArray();
            }
        }

        /// <summary>
        /// Deserializes a byte string containing a value of type <typeparamref name="DataType"/>
        /// </summary>
        public static DataType Deserialize<DataType>(byte[] data)
        {
            // Empty input is treated the same as null.
            if (data == null || data.Length == 0)
            {
                return default(DataType);
            }

            using (var memStream = new MemoryStream(data))
            {
                var binaryFormatter = new BinaryFormatter();
                return (DataType)binaryFormatter.Deserialize(memStream);
            }
        }

        /// <summary>
        /// Reads from the stream's current position and leaves disposal to the caller; there is no
        /// null or empty check.
        /// </summary>
        public static DataType Deserialize<DataType>(MemoryStream memStream)
        {
            BinaryFormatter binaryFormatter = new BinaryFormatter();
            return (DataType)binaryFormatter.Deserialize(memStream);
        }
        #endregion

        /// <summary>
        /// Null and empty arrays count as equal. For example, null against {} gives false, {1,2}
        /// against {1,2,3} gives true by length, and {1,2} against {1,3} gives true at index 1.
        /// </summary>
        public static bool ArraysDiffer(byte[] ar1, byte[] ar2)
        {
            if (ar2 == null && ar1 == null)
            {
                return false;
            }

            int ar1Length = ar1 != null ? ar1.Length : 0;
            int ar2Length = ar2 != null ? ar2.Length : 0;

            if (ar2Length != ar1Length)
            {
                return true;
            }
            else if (ar2Length == 0)
            {
                return false;
            }
            else if (ar2 == null || ar1 == null)
            {
                return true;
            }
            else
            {
                for (int i = 0; i < ar2Length; i++)
                {
                    if (ar1[i] != ar2[i])
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Writes the message straight to the debug log; nothing happens when debug logging is off.
        /// </summary>
        protected void LogStorageMessage(string messageFormat, params object[] messageParams)
        {
            string message = GetStorageMessage(messageFormat, messageParams);

            if (message == null)
            {
                return;
            }

            StorageEvents.MessageOccurred(LogLevel.Debug, "{0}", message);
        }

        protected string GetStorageMessage(string messageFormat, params object[] messageParams)
        {
            if (!StorageEvents.IsMessageLoggingEnabled(LogLevel.Debug))
            {
                return null;
            }

            string message = null;

            // With no parameters, the format string is used as is, so braces in it are not treated
            // as placeholders.
            if (messageParams == null || messageParams.Length == 0)
            {
                message = messageFormat;
            }
            else
            {
                message = string.Format(messageFormat, messageParams);
            }

            // StackTrace(1) skips this method's own frame, so frame 0 is the method that called
            // GetStorageMessage, such as Add or get_Keys; when reached through LogStorageMessage,
            // that method is LogStorageMessage.
            MethodBase method = new StackTrace(1).GetFrame(0).GetMethod();

            // GetType() gives the runtime type, so a derived class reports its own name.
            string caller = GetType().GetFriendlyName() + "." + method.Name + "()";

            return string.Format("{0} {1}", caller, message);
        }
    }

}
