/*
 * Serializable snapshot of one connection: user, inactivity as a TimeSpan, long operation, client
 * machine, license type, application, repository, and three flags.
 */
using System;

namespace Obnevio.WebAccess.Common.Management
{
    [Serializable()]
    public class WebConnection
    {
        public int ID;
        public string UserName;
        public TimeSpan InactiveDuration;
        public WebOperationType LongOperation;
        public string ClientMachine;
        public WebLicenseType LicenseType;
        public string Application;
        public string Repository;
        public bool IsCurrent;
        public bool IsSystemUser;
        public bool IsServerSession;
    }
}
