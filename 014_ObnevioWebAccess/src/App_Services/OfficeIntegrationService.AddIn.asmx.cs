using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Services;
using Obnevio.RepositoryAccess;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.UserSettings;

namespace Obnevio.WebAccess.App_Services
{
    /// <summary>
    /// The operations of the Office add-in service that hand out the sign-in, settings, entry,
    /// listing and audit reason results the other parts define, and the helpers those parts call.
    /// </summary>
    public partial class OfficeIntegrationService : WebService
    {
        /// <summary>The largest signing image kept, in pixels; larger images are scaled down to fit.</summary>
        private const int MAX_WIDTH = 400;
        private const int MAX_HEIGHT = 200;

        /// <summary>
        /// Signs this service session in on the web session shared under options.SharingKey (for
        /// options.LastUser, when given), with the licence check of a sign-in.
        /// </summary>
        [WebMethod(EnableSession = true)]
        public AuthenticationResult Authenticate(string repositoryName, AuthenticationOptions options)
        {
            CallTracer.GetCallTracer().TraceMethod();
            using (OPDebug opdbg = new OPDebug(new object[] { repositoryName }))
            {
                try
                {
                    ConnectionManager cm = ConnectionManager.GetConnectionManager(Session);
                    if (!cm.ShareConnection(repositoryName, options == null ? null : options.LastUser, options == null ? null : options.SharingKey, null, false))
                    {
                        throw new ConnectionException(repositoryName);
                    }
                    opdbg.Result = AuthenticationResult.Create(cm.GetRepositoryByName(repositoryName, false));
                }
                catch (Exception e)
                {
                    opdbg.Result = new AuthenticationResult(e);
                }
                return opdbg.Result as AuthenticationResult;
            }
        }

        /// <summary>The add-in's settings for the signed-in user (their defaults: the user's settings keep none of their own).</summary>
        [WebMethod(EnableSession = true)]
        public ConnectionSettingsResult GetConnectionSettings(string repositoryName)
        {
            CallTracer.GetCallTracer().TraceMethod();
            using (OPDebug opdbg = new OPDebug(new object[] { repositoryName }))
            {
                try
                {
                    WARepository repo = ConnectionManager.GetConnectionManager(Session).GetRepositoryByName(repositoryName, false);
                    repo.CheckConnected();
                    opdbg.Result = new ConnectionSettingsResult();
                }
                catch (Exception e)
                {
                    opdbg.Result = new ConnectionSettingsResult(e);
                }
                return opdbg.Result as ConnectionSettingsResult;
            }
        }

        [WebMethod(EnableSession = true)]
        public OPEntryResult CreateEntry(string repositoryName, OPEntry entry, OPCreateEntryOptions options)
        {
            CallTracer.GetCallTracer().TraceMethod();
            using (OPDebug opdbg = new OPDebug(new object[] { repositoryName }))
            using (OfficeIntegrationDocumentManager docMgr = OfficeIntegrationDocumentManager.GetDocumentManager(repositoryName))
            {
                try
                {
                    WARepository repo = ConnectionManager.GetConnectionManager(Session).GetRepositoryByName(repositoryName, false);
                    opdbg.Result = new OPEntryResult(OPEntry.Create(docMgr, repo, entry, options));
                }
                catch (Exception e)
                {
                    opdbg.Result = new OPEntryResult(e);
                }
                return opdbg.Result as OPEntryResult;
            }
        }

        [WebMethod(EnableSession = true)]
        public OPEntryResult GetEntry(string repositoryName, int entryId)
        {
            CallTracer.GetCallTracer().TraceMethod();
            using (OPDebug opdbg = new OPDebug(new object[] { repositoryName, entryId }))
            {
                try
                {
                    WARepository repo = ConnectionManager.GetConnectionManager(Session).GetRepositoryByName(repositoryName, false);
                    opdbg.Result = new OPEntryResult(OPEntry.Create(repo, entryId));
                }
                catch (Exception e)
                {
                    opdbg.Result = new OPEntryResult(e);
                }
                return opdbg.Result as OPEntryResult;
            }
        }

        [WebMethod(EnableSession = true)]
        public OPEntryResult GetEntryByPath(string repositoryName, string entryPath)
        {
            CallTracer.GetCallTracer().TraceMethod();
            using (OPDebug opdbg = new OPDebug(new object[] { repositoryName, entryPath }))
            {
                try
                {
                    WARepository repo = ConnectionManager.GetConnectionManager(Session).GetRepositoryByName(repositoryName, false);
                    opdbg.Result = new OPEntryResult(OPEntry.Create(repo, entryPath));
                }
                catch (Exception e)
                {
                    opdbg.Result = new OPEntryResult(e);
                }
                return opdbg.Result as OPEntryResult;
            }
        }

        /// <summary>The entries of a folder with the columns asked for.</summary>
        [WebMethod(EnableSession = true)]
        public OPListingResult GetEntryListing(string repositoryName, int entryId, string[] columns)
        {
            CallTracer.GetCallTracer().TraceMethod();
            using (OPDebug opdbg = new OPDebug(new object[] { repositoryName, entryId }))
            {
                try
                {
                    WARepository repo = ConnectionManager.GetConnectionManager(Session).GetRepositoryByName(repositoryName, false);
                    opdbg.Result = new OPListingResult(OPEntryListing.Create(repo, entryId, columns ?? new string[0]).ToArray());
                }
                catch (Exception e)
                {
                    opdbg.Result = new OPListingResult(e);
                }
                return opdbg.Result as OPListingResult;
            }
        }

        /// <summary>The reasons a user may give for exporting a document.</summary>
        [WebMethod(EnableSession = true)]
        public OPDataResult<OPAuditReason[]> GetAuditReasons(string repositoryName)
        {
            CallTracer.GetCallTracer().TraceMethod();
            using (OPDebug opdbg = new OPDebug(new object[] { repositoryName }))
            {
                try
                {
                    WARepository repo = ConnectionManager.GetConnectionManager(Session).GetRepositoryByName(repositoryName, false);
                    opdbg.Result = new OPDataResult<OPAuditReason[]>(OPAuditReason.CreateExportReasons(repo).ToArray());
                }
                catch (Exception e)
                {
                    opdbg.Result = new OPDataResult<OPAuditReason[]>(e);
                }
                return opdbg.Result as OPDataResult<OPAuditReason[]>;
            }
        }

        private static OPFieldType From(FieldType type)
        {
            switch (type)
            {
                case FieldType.String: return OPFieldType.String;
                case FieldType.Date: return OPFieldType.Date;
                case FieldType.Time:
                case FieldType.TimeOfDay: return OPFieldType.Time;
                case FieldType.DateTime: return OPFieldType.DateTime;
                case FieldType.List: return OPFieldType.List;
                case FieldType.Number: return OPFieldType.Numeric;
                case FieldType.Blob: return OPFieldType.Binary;
                case FieldType.ShortInteger: return OPFieldType.Short;
                case FieldType.LongInteger: return OPFieldType.Long;
                default: return OPFieldType.Unknown;
            }
        }

        private static OPFieldFormat From(FieldFormat format)
        {
            switch (format)
            {
                case FieldFormat.Custom: return OPFieldFormat.Custom;
                case FieldFormat.Date:
                case FieldFormat.ShortDate: return OPFieldFormat.ShortDate;
                case FieldFormat.LongDate: return OPFieldFormat.LongDate;
                case FieldFormat.ShortDateTime: return OPFieldFormat.ShortDateTime;
                case FieldFormat.LongDateTime: return OPFieldFormat.LongDateTime;
                case FieldFormat.Time:
                case FieldFormat.ShortTime: return OPFieldFormat.ShortTime;
                case FieldFormat.LongTime: return OPFieldFormat.LongTime;
                case FieldFormat.Decimal: return OPFieldFormat.GeneralNumeric;
                case FieldFormat.Currency: return OPFieldFormat.Currency;
                case FieldFormat.Percent: return OPFieldFormat.Percent;
                case FieldFormat.Scientific: return OPFieldFormat.Scientific;
                default: return OPFieldFormat.None;
            }
        }

        /// <summary>A list field's values as the add-ins show them: each once, empty ones left out, in order.</summary>
        private static string[] NormalizeFieldListValue(IEnumerable<string> values)
        {
            return values.Where(v => !string.IsNullOrEmpty(v)).Distinct().ToArray();
        }

        private static string GetUserSettingAsString(WAUserSettings settings, string name)
        {
            return settings.GetUserAttribute(name);
        }
    }
}
