/*
 * Contract for logging messages and exceptions; LogException returns an Exception value.
 */
using System;
using System.Web;
using Obnevio.WebAccess.Common;

namespace Obnevio.Integration.Wopi
{
    public interface IWopiLogger
    {
        void LogMessage(string message);
        Exception LogException(Exception ex);
    }
}
