/*
 * Gathers repository-administration helpers. A set of factories each build a new handler around
 * the given WARepository, and fixed tables list audit class and event type codes. The class also
 * assembles management options and basic repository info. It decides whether a Windows, LDAP or
 * LFDS SID is granted, denied or inherits web authentication by scanning the repository's trustee
 * lists. Finally, it creates metadata report drafts by POSTing a JSON spec to an analytics service
 * and returning the response body with its surrounding quotes removed. The nested ReportDraftSpec
 * classes build that spec from the session, the field list and the current user.
 */
using Obnevio.WebAccess.Common.FileShare;
using Obnevio.WebAccess.Common.Util;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using System.IO;
using System.Security.Principal;
using System.ServiceModel;
using System.ServiceModel.Description;
using Obnevio.RepositoryAccess;
using LfPortable.Security.Principal;

namespace Obnevio.WebAccess.Common.Management
{
    using Trustee = Obnevio.RepositoryAccess.Trustee;
    using TrusteeType = Obnevio.RepositoryAccess.TrusteeType;
    /// <summary>
    /// Holds no state apart from the public static tables; handlers returned by the factories are
    /// not cached, so each call yields a separate instance.
    /// </summary>
    public class MetadataManagementHelper
    {
        public static ITag GetTag(WARepository repository)
        {
            return new TagHandler(repository);
        }

        public static IDocLink GetDocLink(WARepository repository)
        {
            return new DocLinkHandler(repository);
        }

        public static IFileShareClient GetFileShareClient(WARepository repository)
        {
            // Unlike the other factories, this one also passes the current web access
            // configuration to the client.
            return new FileShareClient(repository, WAConfigHelper.GetConfiguration());
        }

        public static ICertificateManagement GetCertificateManagement(WARepository repository)
        {
            return new CertificateManagementHandler(repository);
        }

        public static IRepositoryOption GetRepositoryOption(WARepository repository)
        {
            return new RepositoryOptionHandler(repository);
        }

        public static IClassificationLevel GetClassificationLevel(WARepository repository)
        {
            return new ClassificationLevelHandler(repository);
        }

        public static IGroupWatermark GetGroupWatermark(WARepository repository)
        {
            return new GroupWatermarkHandler(repository);
        }

        public static IAnnotationReason GetAnnotationReason(WARepository repository)
        {
            return new AnnotationReasonHandler(repository);
        }

        public static ITrustee GetUser(WARepository repository)
        {
            return new UserHandler(repository);
        }

        public static ITrustee GetGroup(WARepository repository)
        {
            return new GroupHandler(repository);
        }

        public static ITrustee GetLFUser(WARepository repository)
        {
            return new LFUserHandler(repository);
        }

        public static ITrustee GetLFGroup(WARepository repository)
        {
            return new LFGroupHandler(repository);
        }

        public static ITrustee GetWindowsUser(WARepository repository)
        {
            return new WindowsUserHandler(repository);
        }

        public static ITrustee GetWindowsGroup(WARepository repository)
        {
            return new WindowsGroupHandler(repository);
        }

        public static ITrustee GetLFDSUser(WARepository repository)
        {
            return new LFDSUserHandler(repository);
        }

        public static ITrustee GetLFDSGroup(WARepository repository)
        {
            return new LFDSGroupHandler(repository);
        }

        public static ITrustee GetLDAPUser(WARepository repository)
        {
            return new LDAPUserHandler(repository);
        }

        public static ITrustee GetLDAPGroup(WARepository repository)
        {
            return new LDAPGroupHandler(repository);
        }

        public static IServerProfile GetServerProfileHandler(WARepository repository)
        {
            return new ServerProfileHandler(repository);
        }

        public static IField GetField(WARepository repository)
        {
            return new FieldHandler(repository);
        }

        public static IDynamicField GetDynamicField(WARepository repository)
        {
            return new DynamicFieldHandler(repository);
        }

        public static ITemplate GetTemplate(WARepository repository)
        {
            return new TemplateHandler(repository);
        }

        public static IExtTable GetExternalTable(WARepository repository)
        {
            return new ExtTableHandler(repository);
        }

        public static ISession GetSession(WARepository repository)
        {
            return new SessionHandler(repository);
        }

        public static IDocInUse GetDocInUse(WARepository repository)
        {
            return new DocInUseHandler(repository);
        }

        public static ILongOperation GetLongOperation(WARepository repository)
        {
            return new LongOperationHandler(repository);
        }

        public static ICycle GetCycle(WARepository repository)
        {
            return new CycleHandler(repository);
        }

        public static IEvent GetEvent(WARepository repository)
        {
            return new EventHandler(repository);
        }

        public static ILocation GetLocation(WARepository repository)
        {
            return new LocationHandler(repository);
        }

        public static IRetSchedule GetRetSchedule(WARepository repository)
        {
            return new RetScheduleHandler(repository);
        }

        public static ICutoff GetCutoff(WARepository repository)
        {
            return new CutoffHandler(repository);
        }

        public static INamedUser GetNamedUser(WARepository repository)
        {
            return new NamedUserHandler(repository);
        }

        /// <summary>
        /// Sixteen codes, each a single bit: 4 to the power 0 through 15, so every even bit
        /// position from 0 to 30. The largest, 1073741824, is bit 30 and stays within int's
        /// positive range.
        /// </summary>
        public static int[] AuditClasses = new int[] {
            1,
            4,
            16,
            64,
            256,
            1024,
            4096,
            16384,
            65536,
            262144,
            1048576,
            4194304,
            16777216,
            67108864,
            268435456,
            1073741824
        };

        /// <summary>
        /// This is the on-premises list without 64 and the three highest values (67108864,
        /// 268435456 and 1073741824), which leaves twelve codes.
        /// </summary>
        public static int[] AuditClassesCloud = new int[] {
            1,
            4,
            16,
            256,
            1024,
            4096,
            16384,
            65536,
            262144,
            1048576,
            4194304,
            16777216
        };

        /// <summary>
        /// These eight codes are the same ones that AuditEventTypesCloud spreads across its three
        /// groups.
        /// </summary>
        public static int[] AuditEventTypes = new int[] {
            113,
            24,
            39,
            20,
            32,
            95,
            33,
            139
        };

        /// <summary>
        /// Groups the eight AuditEventTypes codes by merged type, with each code in exactly one
        /// group: five under Delete, two under Export and one under Print.
        /// </summary>
        public static Dictionary<MergedAuditEventType, int[]> AuditEventTypesCloud = new Dictionary<MergedAuditEventType, int[]>
        {
            {
                MergedAuditEventType.Delete,
                new int[] {
                    113,
                    24,
                    39,
                    20,
                    139
                }
            },
            {
                MergedAuditEventType.Export,
                new int[] {
                    32,
                    95
                }
            },
            {
                MergedAuditEventType.Print,
                new int[] {
                    33
                }
            }
        };

        /// <summary>
        /// Watermark, repository and Outlook options are always loaded. The import-service option
        /// is loaded only in cloud mode. The two login-dependent options are loaded only in cloud
        /// mode and only when their matching LoginInfo flag is set; otherwise those ManagementInfo
        /// members are left unset.
        /// </summary>
        public static ManagementInfo GetManagementInfo(WARepository repository, WebAccess.Common.Util.LoginInfo loginInfo)
        {
            ManagementInfo mInfo = new ManagementInfo();
            mInfo.GroupWatermark = GetGroupWatermark(repository).GetProperty();
            IRepositoryOption iRo = GetRepositoryOption(repository);
            mInfo.RepositoryOption = iRo.LoadRepositoryOptions();
            mInfo.OutlookOption = iRo.LoadOutlookOptions();
            if (WebAccess.Common.Util.OperationMode.Mode == WebAccess.Common.Util.Mode.Cloud)
            {
                mInfo.ImportServicesOption = iRo.LoadImportServiceConfiguration();
                if (loginInfo.DocuSign)
                {
                    mInfo.DocuSignOption = iRo.LoadDocuSignConfigure();
                }
                if (loginInfo.HasLaserApp)
                {
                    mInfo.LaserAppOption = iRo.LoadLaserAppConfigure();
                }
            }
            return mInfo;
        }

        public static RepositoryBasicInfo GetRepositoryBasicInfo(WARepository repository)
        {
            // The ID is the repository's Name, and RepositorySize is set to -1 because it is not
            // measured here.
            RepositoryBasicInfo repoInfo = new RepositoryBasicInfo
            {
                RepositoryID = repository.Name,
                RepositorySize = -1
            };

            try
            {
                // Any exception while reading the DisplayName option falls back to the repository
                // name.
                repoInfo.RepositoryName = RepositoryOptions.GetOption("DisplayName", repository.Session);
            }
            catch
            {
                repoInfo.RepositoryName = repository.Name;
            }

            return repoInfo;
        }

        /// <summary>
        /// The granted list is checked before the denied list, so a SID in both is reported as
        /// Trust. A SID in neither list gets Inherit, except for the Windows case below, and
        /// trustee types other than the three handled give NoSet. SIDs are matched by their string
        /// form, and each list is read only until the first match.
        /// </summary>
        public static WebAuthenticationType GetWindowsAuthentication(LFSecurityIdentifier sid, TrusteeType tType, WARepository repo)
        {
            switch (tType)
            {
                case TrusteeType.WindowsLDAP:
                    // Each reader is disposed before the next list is opened, including on an
                    // early return from inside the using block.
                    using (LdapAccountReferenceReader ldapAccounts = Trustee.EnumGrantedLdapAccounts(repo.Session, 0, -1))
                    {
                        if (ldapAccounts.Any((ldapAcc => ldapAcc.Sid.ToString() == sid.ToString())))
                        {
                            return WebAuthenticationType.Trust;
                        }
                    }

                    using (LdapAccountReferenceReader deniedAccounts = Trustee.EnumDeniedLdapAccounts(repo.Session, 0, -1))
                    {
                        if (deniedAccounts.Any((ldapAcc => ldapAcc.Sid.ToString() == sid.ToString())))
                        {
                            return WebAuthenticationType.Deny;
                        }
                    }

                    return WebAuthenticationType.Inherit;

                case TrusteeType.WindowsLFDS:
                    //check granted
                    using (LfdsAccountReferenceReader lfdsAccounts = Trustee.EnumGrantedLfdsAccounts(repo.Session, 0, -1))
                    {
                        if (lfdsAccounts.Any((lfdsAcc => lfdsAcc.Sid.ToString() == sid.ToString())))
                        {
                            return WebAuthenticationType.Trust;
                        }
                    }

                    using (LfdsAccountReferenceReader deniedAccounts = Trustee.EnumDeniedLfdsAccounts(repo.Session, 0, -1))
                    {
                        if (deniedAccounts.Any((lfdsAcc => lfdsAcc.Sid.ToString() == sid.ToString())))
                        {
                            return WebAuthenticationType.Deny;
                        }
                    }

                    return WebAuthenticationType.Inherit;

                case TrusteeType.Windows:
                    using (WindowsAccountReader winAccounts = Trustee.EnumGrantedWindowsAccounts(repo.Session, 0, -1))
                    {
                        if (winAccounts.Any((winAcc => winAcc.Sid.ToString() == sid.ToString())))
                        {
                            return WebAuthenticationType.Trust;
                        }
                    }

                    using (WindowsAccountReader deniedAccounts = Trustee.EnumDeniedWindowsAccounts(repo.Session, 0, -1))
                    {
                        if (deniedAccounts.Any((winAcc => winAcc.Sid.ToString() == sid.ToString())))
                        {
                            return WebAuthenticationType.Deny;
                        }
                    }

                    // S-1-1-0 is the well-known Everyone SID; when it is in neither Windows list
                    // the result is NoSet instead of Inherit.
                    if (string.Equals(sid.Value, "S-1-1-0"))
                    {
                        return WebAuthenticationType.NoSet;
                    }

                    return WebAuthenticationType.Inherit;

                default:
                    return WebAuthenticationType.NoSet;
            }
        }

        /// <summary>
        /// The fields sequence is enumerated twice (Count, then Select), so a lazily computed
        /// sequence runs twice. An empty sequence leaves fields null rather than an empty array.
        /// </summary>
        private static ReportDraftSpec InitializeReportDraftSpec(Obnevio.RepositoryAccess.ISession sess, IEnumerable<FieldInfo> fields)
        {
            ReportDraftSpec reportDraftSpec = new ReportDraftSpec();
            // The Catalog constructor parses the catalog server string as a URI, so it throws when
            // that string is not an absolute URI.
            reportDraftSpec.catalog = new ReportDraftSpec.Catalog(new Catalog(sess));
            if (fields.Count() > 0)
            {
                reportDraftSpec.fields = fields.Select(field => new ReportDraftSpec.FieldSpec(field)).ToArray();
            }

            // In cloud mode the owner comes from the current request's claims. Both TrusteeId and
            // AccountId must be non-empty, otherwise a localized error is thrown before any
            // request is sent.
            if (OperationMode.Mode == Mode.Cloud)
            {
                var claims = Web.Util.Cloud.ClaimsReader.GetCurrentClaims();
                if (string.IsNullOrEmpty(claims.TrusteeId) || string.IsNullOrEmpty(claims.AccountId))
                {
                    throw new Exception(Resources.StringTable.GetString("SERVICE_UNAVAILABLE_NO_CLAIMS"));
                }
                reportDraftSpec.ownedBy = ReportDraftSpec.GetCloudUserSpec(claims.TrusteeId, claims.AccountId);
            }
            else //if on prem, use user identity sid
            {
                // The on-premises owner is the session's user identity in string form, paired with
                // the fixed customer id "OnPremises".
                reportDraftSpec.ownedBy = ReportDraftSpec.GetOnPremUserSpec(sess.UserIdentity.ToString());
            }
            reportDraftSpec.resourceDetails = new ReportDraftSpec.ReportDetails();
            // Both the data source id and the data source name are set to the repository's name.
            reportDraftSpec.resourceDetails.dataSourceId = sess.Repository.Name;
            reportDraftSpec.resourceDetails.dataSourceName = sess.Repository.Name;

            return reportDraftSpec;
        }

        /// <summary>
        /// The spec is built before the request stream is opened, so a missing-claims error aborts
        /// without contacting the service. A non-success HTTP status makes GetResponse throw a
        /// WebException, which propagates to the caller.
        /// </summary>
        public static string CreateMetadataReportDraft(string repositoryId, Obnevio.RepositoryAccess.ISession sess, IEnumerable<FieldInfo> fields)
        {
            var httpWebRequest = (HttpWebRequest)WebRequest.Create("http://repositoryanalytics.service.consul/analytics/api/v1/reportDraft");
            httpWebRequest.ContentType = "text/json";
            httpWebRequest.Method = "POST";

            // Set timeout to 20s
            httpWebRequest.Timeout = 20 * 1000;

            var serializer = new System.Web.Script.Serialization.JavaScriptSerializer();
            ReportDraftSpec reportDraftSpec = InitializeReportDraftSpec(sess, fields);
            using (var streamWriter = new StreamWriter(httpWebRequest.GetRequestStream()))
            {
                streamWriter.Write(serializer.Serialize(reportDraftSpec));
            }

            using (StreamReader streamReader = new StreamReader(httpWebRequest.GetResponse().GetResponseStream()))
            {
                var result = streamReader.ReadToEnd();
                if (String.IsNullOrEmpty(result))
                {
                    return null;
                }
                // Remove '"' from string
                return result.Trim('"');
            }
        }

        /// <summary>
        /// JavaScriptSerializer writes public fields under their own names, so these lower-case
        /// names are the JSON keys the service receives, and renaming a field changes the wire
        /// format. Enum fields are written as their integer values.
        /// </summary>
        private class ReportDraftSpec
        {
            public Catalog catalog;
            public FieldSpec[] fields;
            public UserSpec ownedBy;
            public ReportDetails resourceDetails;

            public class Catalog
            {
                public string id;
                public string ftsHost;
                public int ftsPort;
                public bool useSSL;

                public Catalog(Obnevio.RepositoryAccess.Catalog ftsCatalog)
                {
                    this.id = ftsCatalog.Id;
                    // The host comes from the server URI but the port comes from the catalog's
                    // Port property, so any port inside the server string is ignored.
                    var serverUri = new Uri(ftsCatalog.Server);
                    this.ftsHost = serverUri.Host;
                    this.ftsPort = ftsCatalog.Port;

                    try
                    {
                        this.useSSL = ftsCatalog.IsUsingSSL;
                    }
                    catch
                    {
                        // When IsUsingSSL throws, SSL is inferred from the server URI: an https
                        // scheme means true.
                        useSSL = serverUri.Scheme == Uri.UriSchemeHttps;
                    }
                }
            }

            /// <summary>
            /// Written out as integers, so member order is part of the format: String is 1, Integer
            /// is 7 and Checkbox is 16.
            /// </summary>
            public enum FieldSpecType
            {
                Unknown = 0,
                String,
                Date,
                DateTime,
                Time,
                Tags,
                List,
                Integer,
                Double,
                Number,
                DateTimeOffset,
                TimeSpan,
                Uuid,
                Sid,
                Bool,
                Bitmap,
                Checkbox
            }

            public class FieldSpec
            {
                public string id;
                public string name;
                public FieldSpecType type;

                /// <summary>
                /// Both integer sizes map to Integer, and any field type without a case here maps
                /// to Unknown (0). Tags, Double, DateTimeOffset, TimeSpan, Uuid, Sid, Bool and
                /// Checkbox are never produced by this mapping.
                /// </summary>
                public static FieldSpecType GetFieldSpecType(FieldType ft)
                {
                    switch (ft)
                    {
                        case FieldType.Bitmap:
                            return FieldSpecType.Bitmap;
                        case FieldType.Date:
                            return FieldSpecType.Date;
                        case FieldType.DateTime:
                            return FieldSpecType.DateTime;
                        case FieldType.List:
                            return FieldSpecType.List;
                        case FieldType.LongInteger:
                        case FieldType.ShortInteger:
                            return FieldSpecType.Integer;
                        case FieldType.Number:
                            return FieldSpecType.Number;
                        case FieldType.String:
                            return FieldSpecType.String;
                        case FieldType.Time:
                            return FieldSpecType.Time;
                        default:
                            return FieldSpecType.Unknown;
                    }
                }

                public FieldSpec(FieldInfo fieldDef)
                {
                    // The field name is prefixed as-is, so a field named "Amount" gets the id
                    // "lf.field.Amount", and spaces or dots in a name carry into the id.
                    this.id = $"lf.field.{fieldDef.Name}";
                    this.name = fieldDef.Name;
                    this.type = GetFieldSpecType(fieldDef.FieldType);
                }
            }

            /// <summary>
            /// Written out as integers: Unknown is 0, Cloud is 1 and OnPremises is 2.
            /// </summary>
            public enum UserSpecType
            {
                Unknown = 0,
                Cloud,
                OnPremises
            }

            public class UserSpec
            {
                public string userId;
                public string customerId;
                public UserSpecType type;
            }

            /// <summary>
            /// Numbering starts at -1, so Bar is 0 and Row is 7.
            /// </summary>
            public enum DraftType
            {
                Unknown = -1,
                Bar,
                StackedBar,
                GroupedBar,
                Line,
                Pie,
                Table,
                Area,
                Row
            }

            public class ReportDetails
            {
                public string dataSourceId;
                public string dataSourceName;
                public readonly string applicationId = "YOUR_ANALYTICS_APPLICATION_ID";
            }

            /// <summary>
            /// InitializeReportDraftSpec passes the TrusteeId claim as the user id and the
            /// AccountId claim as the customer id.
            /// </summary>
            public static UserSpec GetCloudUserSpec(string userId, string customerId)
            {
                return new UserSpec
                {
                    type = UserSpecType.Cloud,
                    userId = userId,
                    customerId = customerId
                };
            }

            /// <summary>
            /// The user id here is the session identity's string form, and the customer id is
            /// always "OnPremises".
            /// </summary>
            public static UserSpec GetOnPremUserSpec(string userSid)
            {
                return new UserSpec
                {
                    type = UserSpecType.OnPremises,
                    userId = userSid,
                    customerId = "OnPremises"
                };
            }
        }
    }
}
