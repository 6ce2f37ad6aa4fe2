using System;
using System.Diagnostics;
using System.Configuration;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Security.Cryptography;
using System.IO;

using Obnevio.RepositoryAccess;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Resources;

using System.Security.Claims;
using Obnevio.WebAccess.Common.UtilControls;
using Web.Util.Cloud;
using Obnevio.WebAccess.Common.Util;
using Obnevio.WebAccess.Common.Cloud;
using System.Web;
using System.Configuration.Internal;

namespace Obnevio.WebAccess.Dialogs
{
    public partial class About : AngularDialog
    {
        private string m_copyright;
        private string m_waVersion;
        private string m_raVersion;
        private string m_userName;
        private string m_hostName;
        private string m_accountID;
        /// <summary>
        /// Read by UserName and HostName to find the repository helper in the session; it is set in
        /// OnLoad, so those properties must not be read before OnLoad runs.
        /// </summary>
        string repoName;
        protected override void OnLoad(EventArgs e)
        {
            try
            {
                base.OnLoad(e);
                repoName = Request.QueryString["repo"];
                Master.TitleKey = "ABOUT";

                // Outside cloud mode the three cloud-only rows are set invisible, so ASP.NET
                // renders none of their markup.
                accountID.Visible = WebAccessPage.CloudMode;
                userName.Visible = WebAccessPage.CloudMode;
                hostName.Visible = WebAccessPage.CloudMode;
            }
            catch (Exception ex)
            {
                // Logged before rethrowing so the failure is recorded while the exception still
                // propagates to the page's normal error handling.
                Logger.LogImportantException(ex);
                throw;
            }
        }

        protected string Copyright
        {
            get
            {
                // Null means not yet computed; once set, even to the fallback, the value is reused
                // for the rest of the page's lifetime.
                if (m_copyright == null)
                {
                    try
                    {
                        // Get copyright from assembly legal copyright string.
                        Assembly assembly = Assembly.GetExecutingAssembly();
                        // Reads the LegalCopyright field from the version resource of this web
                        // assembly's file on disk.
                        m_copyright = FileVersionInfo.GetVersionInfo(assembly.Location).LegalCopyright;
                    }
                    catch (Exception)
                    {
                        // Fallback when the file or its version resource can't be read: the
                        // localized word, year and name joined with single spaces.
                        m_copyright = string.Format("{0} {1} {2}", StringTable.GetString("COPYRIGHT"),
                            StringTable.GetString("_COPYRIGHT_YEAR"), StringTable.GetString("OBNEVIO"));
                    }
                }

                return m_copyright;
            }
        }

        protected string WAVersion
        {
            get
            {
                if (m_waVersion == null)
                {
                    try
                    {
                        Assembly assembly = Assembly.GetExecutingAssembly();
                        // FileVersion is the raw four-part file version, which cloud mode shows
                        // unchanged.
                        m_waVersion = FileVersionInfo.GetVersionInfo(assembly.Location).FileVersion;

                        // --- Display the short version followed by the full one, e.g. "8.2 (8.2.0.0)". ---
                        if (!WebAccessPage.CloudMode)
                        {
                            // Any parse failure lands in the empty catch and keeps the unformatted
                            // FileVersion.
                            try
                            {
                                string[] tokens = m_waVersion.Split(new char[] { '.' });
                                if (tokens != null && tokens.Length == 4)
                                {
                                    int major = int.Parse(tokens[0]);
                                    int minor = int.Parse(tokens[1]);
                                    int rev = int.Parse(tokens[2]);
                                    int build = int.Parse(tokens[3]);

                                    string displayVersion = "";
                                    if (minor == 0)
                                    {
                                        displayVersion = string.Format("{0}", major);
                                    }
                                    else
                                    {
                                        displayVersion = string.Format("{0}.{1}", major, minor);
                                    }
                                    m_waVersion = string.Format("{0} ({1})", displayVersion, m_waVersion);
                                }
                            }
                            catch (Exception){}
                        }
                    }
                    catch (Exception)
                    {
                        // An empty string is cached so a failed lookup isn't retried on later
                        // reads.
                        m_waVersion = "";
                    }
                }

                return m_waVersion;
            }
        }

        protected string ExtendedInfo
        {
            get
            {
                // Starts from the cached display version; each later step only replaces or appends
                // to it, so any failure leaves the text built so far.
                string version = this.WAVersion;

                try
                {
                    // A WABuildVersion.txt file in the application root, when present, replaces
                    // the assembly version entirely with its trimmed contents.
                    var buildVersionFile = Path.Combine(HttpContext.Current.Server.MapPath("~"), "WABuildVersion.txt");

                    if (File.Exists(buildVersionFile))
                    {
                        version = File.ReadAllText(buildVersionFile).Trim();
                    }

                    try
                    {
                        {
                            FileVersionInfo info = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location);

                            // ProductVersion may carry a source ref; for "..., refs/heads/main"
                            // this appends ", Branch: main", capturing up to the next comma.
                            Regex rBranch = new Regex(@".*refs\/heads\/([^,]+).*$");
                            Match mBranch = rBranch.Match(info.ProductVersion);
                            if (mBranch.Success)
                            {
                                version = version + ", Branch: " + mBranch.Groups[1].Value;
                            }
                            else
                            {
                                // Tried only when no branch ref matched. For "refs/pull/123/merge"
                                // it appends ", Pull Request: 123", because the greedy group
                                // backtracks and leaves "/merge" outside the capture.
                                Regex rPullRequest = new Regex(@".*refs\/pull\/([^,]+)\/merge.*$");
                                Match mPullRequest = rPullRequest.Match(info.ProductVersion);
                                if(mPullRequest.Success)
                                {
                                    version = version + ", Pull Request: " + mPullRequest.Groups[1].Value;
                                }
                            }    
                        }
                    }
                    catch (Exception ex)
                    {
                        // Logged and swallowed so that a bad ProductVersion still lets the
                        // instance suffix below be added.
                        Logger.LogImportantException(ex);
                    }

                    {
                        // A missing CloudEnvironment setting yields null, which is not equal to
                        // "production", so such deployments count as non-production; the setting
                        // is lowercased before the comparison.
                        bool isNotProdEnv = "production" != (ConfigurationManager.AppSettings["CloudEnvironment"]?.ToLowerInvariant());
                        if (OperationMode.Mode == Obnevio.WebAccess.Common.Util.Mode.Cloud && isNotProdEnv)
                        {
                            // Only cloud, non-production deployments show which instance served
                            // the request.
                            string currentInstance = AWSUtil.GetCurrentInstanceId();

                            version = version + ", Running on " + currentInstance;
                        }
                    }
                }
                catch (Exception ex)
                {
                    // The outer catch covers MapPath, the file read and the instance lookup; the
                    // version gathered so far is still returned.
                    Logger.LogImportantException(ex);
                }

                return version;
            }
        }

        protected string RAVersion
        {
            get
            {
                if (m_raVersion == null)
                {
                    try
                    {
                        // Reports the file version of the assembly that defines the Session type,
                        // not this web assembly's version.
                        Assembly assembly = Assembly.GetAssembly(typeof(Session));
                        m_raVersion = FileVersionInfo.GetVersionInfo(assembly.Location).FileVersion;
                    }
                    catch (Exception)
                    {
                        m_raVersion = "";
                    }
                }

                return m_raVersion;
            }
        }

        protected string UserName
        {
            get
            {
                if (m_userName == null)
                {
                    try
                    {
                        // Depends on repoName being set in OnLoad; any failure, including an
                        // unknown repository, caches an empty name.
                        WARepository repo = ConnectionManager.GetRepositoryHelper(Page.Session, repoName);
                        m_userName = repo.SessionAdapter.UserName;
                    }
                    catch (Exception)
                    {
                        m_userName = "";
                    }
                }

                return m_userName;
            }
        }

        protected string HostName
        {
            get
            {
                if (m_hostName == null)
                {
                    try
                    {
                        string cloudUrlPattern = ConfigurationManager.AppSettings["CloudUrlPattern"];

                        // Only the first dot-separated label of the repository server's name is
                        // kept.
                        string hostName = ConnectionManager.GetRepositoryHelper(Page.Session, repoName).Server.Name;
                        hostName = hostName.Split('.')[0];

                        string[] splittedUrl = cloudUrlPattern.Split('.');
                        splittedUrl[0] = hostName;

                        Uri urlPattern = new Uri(cloudUrlPattern);
                        Uri addedHostName;
                        // If the rebuilt string can't form a URI, m_hostName stays null and the
                        // whole computation reruns on the next read.
                        if (Uri.TryCreate(urlPattern.Scheme + "://" + string.Join(".", splittedUrl), UriKind.RelativeOrAbsolute, out addedHostName))
                        {
                            m_hostName = addedHostName.Host;
                        }
                    }
                    catch (Exception)
                    {
                        // Also covers a missing CloudUrlPattern setting, where Split on null
                        // throws.
                        m_hostName = "";
                    }
                }

                return m_hostName;
            }
        }

        protected string AccountID
        {
            get
            {
                if (m_accountID == null)
                {
                    try
                    {
                        string accountID = null;
                        // Only claims-based identities are asked for an account id; other
                        // identities leave the result null, and null is not cached.
                        if (HttpContext.Current.User.Identity is ClaimsIdentity)
                        {
                            // A claims identity without an AccountId shows the localized
                            // UNAVAILABLE text rather than a blank.
                            accountID = ClaimsReader.GetCurrentClaims().AccountId ?? StringTable.GetString("UNAVAILABLE");
                        }
                        m_accountID = accountID;

                    }
                    catch (Exception)
                    {
                        m_accountID = "";
                    }
                }

                return m_accountID;
            }
        }

        public AngularMasterDialog Master
        {
            // Typed view of the master page so that TitleKey and the other dialog settings can be
            // set directly.
            get { return (AngularMasterDialog)base.Master; }
        }
    }
}
