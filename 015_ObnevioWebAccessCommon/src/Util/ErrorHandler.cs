using System;
using System.Runtime.InteropServices;
using Obnevio.WebAccess.Resources;

namespace Obnevio.WebAccess.Common.Util
{
    public static class ErrorHandler
    {
        public static int ConvertToLfError(int errorCode)
        {
            // Keeps only the low 16 bits of the HRESULT. For example, 0x80041770 gives 0x1770,
            // which is 6000.
            return errorCode & 0xFFFF;
        }

        /// <summary>
        /// Converts an exception into an exception with an error message that hold more information. 
        /// This is typically used for errors that aren't caught, as error messages that just says "unknown error" is not useful.
        /// If the Exception is a COM Exception it will extract the COM error from the Error Code and retrive the message for that specific error, 
        /// and return that as an Exception. Otherwise it will return a new Exception with the original message.
        /// The resulting message is also logged.
        /// </summary>
        /// <param name="ex"></param>
        /// <returns></returns>
        public static Exception Standardize(this Exception ex)
        {
            String msg = ex.Message;
            if (ex is COMException)
            {
                msg = GetCOMExceptionMessage((COMException)ex);
            }

            Logger.LogMessage(Logger.LogLevel.Important, msg);

            // A new Exception is returned, so the original stack trace and inner details are not
            // carried over.
            return new Exception(msg);
        }

        /// <summary>
        /// Creates a callback exception from an exception.
        /// </summary>
        /// <param name="ex"></param>
        /// <returns></returns>
        public static CallbackException GetCallbackException(Exception ex)
        {
            CallbackException callbackEx = new CallbackException();
            String msg = ex.Message;
            if (ex is COMException)
            {
                // ErrorCode stays at -1 for exceptions that are not COM exceptions.
                callbackEx.ErrorCode = ConvertToLfError(((COMException)ex).ErrorCode);
                msg = GetCOMExceptionMessage((COMException)ex);
            }
            Logger.LogMessage(Logger.LogLevel.Important, msg);
            callbackEx.IsException = true;
            callbackEx.Message = msg;           
            return callbackEx;
        }

        public static String GetCOMExceptionMessage(COMException ex)
        {
            int lfError = ConvertToLfError(ex.ErrorCode);
            String msg = ex.Message;

            if (lfError == 6000) // Unknown error.
            {
                msg = StringTable.GetString("UNKNOWN_ERROR");
            }
            else if (lfError == 6530)
            {
                msg = StringTable.GetString("INVALID_LICENSE_MSG_1");
            }
            else if (Enum.IsDefined(typeof(Obnevio.WebAccess.Common.LfErrorEnum), lfError))
            {
                String errorString = ((LfErrorEnum)Enum.ToObject(typeof(LfErrorEnum), lfError)).ToString();
                msg = StringTable.GetErrorString(errorString);

                // A localized string containing "[1]" needs an argument that is not supplied here,
                // so the raw COM message is used instead.
                if (msg.Contains(@"[1]"))
                {
                    msg = ex.Message;
                }
            }

            // The final message is always wrapped by the ERROR_MESSAGE_FORMATTER resource, with
            // the message as {0} and the numeric code as {1}.
            return String.Format(StringTable.GetString("ERROR_MESSAGE_FORMATTER"), msg, lfError);
        }

        /// <summary>
        /// Works like GetCOMExceptionMessage, but has no special case for 6530.
        /// </summary>
        public static String GetErrorObjectMessage(LFSO91Lib.ILFErrorObject err)
        {
            int lfError = ConvertToLfError(err.ErrorCode);
            String msg = err.ErrorString;

            if (lfError == 6000) // Unknown error.
            {
                msg = StringTable.GetString("UNKNOWN_ERROR");
            }
            else if (Enum.IsDefined(typeof(Obnevio.WebAccess.Common.LfErrorEnum), lfError))
            {
                String errorString = ((LfErrorEnum)Enum.ToObject(typeof(LfErrorEnum), lfError)).ToString();
                msg = StringTable.GetErrorString(errorString);

                if (msg.Contains(@"[1]"))
                {
                    msg = err.ErrorString;
                }
            }

            return String.Format(StringTable.GetString("ERROR_MESSAGE_FORMATTER"), msg, lfError);
        }

        /// <summary>
        /// The JSON body of a web service call that failed: the error's message (as Standardize
        /// words it), its type and, for repository errors, their number. The error of a method
        /// called by reflection is the one it threw. logException logs it first, for errors that
        /// nothing logged yet.
        /// </summary>
        public static System.Collections.Generic.Dictionary<string, object> MakeWebServiceReturn(Exception ex, bool logException)
        {
            while (ex is System.Reflection.TargetInvocationException && ex.InnerException != null)
            {
                ex = ex.InnerException;
            }
            if (logException)
            {
                Logger.LogImportantException(ex);
            }
            COMException comException = ex as COMException;
            return new System.Collections.Generic.Dictionary<string, object>
            {
                { "Message", comException != null ? GetCOMExceptionMessage(comException) : ex.Message },
                { "ExceptionType", ex.GetType().FullName },
                { "ErrorCode", comException != null ? ConvertToLfError(comException.ErrorCode) : -1 },
            };
        }

        /// <summary>The message of a repository error as the older API's error objects show it.</summary>
        public static String GetErrorObjectMessage(Obnevio.RepositoryAccess.ObnevioRepositoryException err)
        {
            int lfError = ConvertToLfError(err.ErrorCode);
            String msg = err.Message;
            if (lfError == 6000)
            {
                msg = StringTable.GetString("UNKNOWN_ERROR");
            }
            else if (Enum.IsDefined(typeof(Obnevio.WebAccess.Common.LfErrorEnum), lfError))
            {
                String errorString = ((LfErrorEnum)Enum.ToObject(typeof(LfErrorEnum), lfError)).ToString();
                msg = StringTable.GetErrorString(errorString);
                if (msg.Contains(@"[1]"))
                {
                    msg = err.Message;
                }
            }
            return String.Format(StringTable.GetString("ERROR_MESSAGE_FORMATTER"), msg, lfError);
        }

        /// <summary>The failure a long operation of the repository ended with, as an exception with its message.</summary>
        public static Exception GetLongOperationException(Obnevio.RepositoryAccess.LongOperation op)
        {
            string msg = string.IsNullOrEmpty(op.ErrorMessage) ? StringTable.GetString("UNKNOWN_ERROR") : op.ErrorMessage;
            Logger.LogMessage(Logger.LogLevel.Important, msg);
            return new Exception(msg);
        }

        /// <summary>Whether the error is the repository connection's (lost, or not signed in), not the request's.</summary>
        public static bool IsInvalidConnectionError(Exception ex)
        {
            while (ex is System.Reflection.TargetInvocationException && ex.InnerException != null)
            {
                ex = ex.InnerException;
            }
            return ex is Obnevio.RepositoryAccess.NoConnectionException || ex is ConnectionException;
        }

    }

    public class CallbackException
    {
        public bool IsException = true;
        public string Message = "";
        public int ErrorCode = -1;
    }

}
