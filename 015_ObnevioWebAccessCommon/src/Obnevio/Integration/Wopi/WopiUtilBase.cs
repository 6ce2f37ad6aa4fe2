/*
 * Groups the services a WOPI request uses behind abstract properties a host implements: CICO, user
 * attributes, entry operations, connection, host URLs, physical files, a logger and a locks timer.
 * It also offers a file-id generator and logging shortcuts.
 */
using System;
using System.Web;

namespace Obnevio.Integration.Wopi
{
  public abstract class WopiUtilBase
  {
    public abstract IWopiCICO       CICO
    {
      get;
    }

    public abstract IWopiUserAttribute UserAttribute
    {
      get;
    }

    public abstract IWopiEntryOperation EntryOperation
    {
      get;
    }

    public abstract IWopiConnection    Connection
    {
      get;
    }

    public abstract IWopiHostUrl       HostUrl
    {
      get;
    }

    public abstract IWopiPhysicalFile PhysicalFile
    {
      get;
    }

    public abstract IWopiLogger    Logger
    {
      get;
    }

    public abstract IWopiLocksTimer Timer
    {
      get;
    }

    /// <summary>
    /// Virtual so a host can swap the id format; a new generator is created on every read.
    /// </summary>
    public virtual WopiFileIdGenerator FileIdGenerator
    {
      get
      {
        return new WopiFileIdGenerator();
      }
    }

    /// <summary>
    /// Each call wraps Logger in a new WopiLogger, so no logger instance is held between calls.
    /// </summary>
    internal void LogMessage(HttpRequest request, string message)
    {
      new WopiLogger(Logger).LogMessage(request, message);
    }

    internal Exception LogException(Exception ex)
    {
      return new WopiLogger(Logger).LogException(ex);
    }
  }
}
