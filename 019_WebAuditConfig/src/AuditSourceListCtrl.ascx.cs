/*
 * Shows configured repositories and folder data sources in a two-level grid and applies add,
 * remove and edit commands that the client sends through a callback. On the first request
 * Page_Load binds the grid. Each later callback runs ProcessCommand, then rebuilds the client
 * templates and the data set from the remote configuration and renders the grid into the callback
 * output. Level1 rows are keyed "server::repository" for repositories and "server::" plus the
 * UrlEncode'd path for folders. Level2 holds one credential row per repository under the same key,
 * so the relation nests it beneath its repository.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using ComponentArt.Web.UI;
using System.Text.RegularExpressions;
using System.Text;


namespace WebAuditConfig
{
    public class AuditSourceListCtrl : System.Web.UI.UserControl
    {
        protected ComponentArt.Web.UI.CallBack Callback1;
        protected ComponentArt.Web.UI.Grid Grid1;
        protected ComponentArt.Web.UI.GridServerTemplate DisplayPathEditTemplate;
        protected ComponentArt.Web.UI.GridServerTemplate ServerPasswordTemplate1;

        /// <summary>
        /// Sent to the grid in place of every stored password; editRepo treats an incoming password
        /// equal to it as unchanged.
        /// </summary>
        private const string PasswordPlaceholder = "******";

        /// <summary>
        /// Stored in the Level1 Type column and passed by the client templates to editGrid and
        /// deleteRow.
        /// </summary>
        public enum GridEntryType
        {
            Repository,
            Folder
        };

        /// <summary>
        /// Client-side object names that page script uses to reach the grid and the callback.
        /// </summary>
        public string CAGridId
        {
            get { return Grid1.ClientObjectId; }
        }

        public string CACallbackId
        {
            get { return Callback1.ClientObjectId; }
        }

        /// <summary>
        /// Configuration reads this to show its wizard text only when the grid is empty.
        /// </summary>
        public int GridRowCount
        {
            get
            {
                return Grid1.RecordCount;
            }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            // Attach a callback handler
            Callback1.Callback += new ComponentArt.Web.UI.CallBack.CallbackEventHandler(UpdateGridCallback);

            // Callbacks rebind in UpdateGridCallback, so binding here is needed only on the first
            // request.
            if (!IsPostBack)
            {
                lString.alignGrid(Grid1);
                // install the grid data source
                Grid1.DataSource = BuildDataSet();
                // instruct the grid to get the define
                // columns and subtables from it
                Grid1.DataBind();
            }

            // Templates are added on every load, not just the first.
            BuildClientTemplates();

            // Right-to-left layouts use a mirrored set of tree line images.
            if (lString.isRTL)
            {
                Grid1.TreeLineImagesFolderUrl = "images/linesRTL/";
            }
        }

        /// <summary>
        /// Percent-encodes every character that is not an ASCII letter or digit, using two
        /// lowercase hex digits, so "a\b" becomes "a%5cb". Characters above 0xFF are written as
        /// "%u" followed by four lowercase hex digits, which UrlDecode reverses.
        /// </summary>
        public static string UrlEncode(string s)
        {
            // Letters and digits pass through and everything else is escaped, so ':' becomes %3a
            // and an encoded path never contains "::". The remove commands rely on this when they
            // split a key at its last "::".
            return Regex.Replace(s, @"[^0-9a-zA-Z]", 
                delegate(Match m) { int c = m.Value[0]; return c > 0xFF ? string.Format("%u{0:x4}", c) : string.Format("%{0:x2}", c); });
        }

        /// <summary>
        /// Reverses UrlEncode for lowercase escapes only; uppercase hex is left as it is.
        /// </summary>
        public static string UrlDecode(string s)
        {
            // The hex text after "%u" or "%" is parsed and cast to a char, so "%5c%5cFS1" gives
            // \\FS1 and "%u4e2d" gives a single character.
            return Regex.Replace(s, @"%u[0-9a-f]{4}|%[0-9a-f][0-9a-f]",
                delegate(Match m) { return ((char)int.Parse(m.Value.Substring(m.Value[1] == 'u' ? 2 : 1),
                    System.Globalization.NumberStyles.AllowHexSpecifier)).ToString(); });
        }

        public static string JsEscape(string s)
        {
            // Null and empty input both give an empty string.
            if (string.IsNullOrEmpty(s))
            {
                return "";
            }

            // This is somewhat of a hack, as it doesn't handle newlines and such
            // gracefully.  But since this value is only used to populate a textbox, 
            // that doesn't matter.
            StringBuilder sb = new StringBuilder();
            foreach (char c in s)
            {
                // All non-ASCII characters get unicode-escaped.
                // I tried HtmlEncoding these, but got double-encoding at the client.
                if (c == '\\')
                {
                    sb.Append("\\\\");
                }
                else if (c == '\n')
                {
                    sb.Append("\\n");
                }
                else if (c == '\r')
                {
                    sb.Append("\\r");
                }
                else if (c == '\'')
                {
                    sb.Append("\\'");
                }
                else if (c == '\"')
                {
                    sb.Append("\\\"");
                }
                else if (c > 128 || c == '/')
                {
                    sb.AppendFormat("\\u{0:x4}", (int)c);
                }
                else
                {
                    sb.Append(c);
                }
            }

            return sb.ToString();
        }

        void UpdateGridCallback(object sender, ComponentArt.Web.UI.CallBackEventArgs args)
        {
            // Parameters[0] names the command; a callback with no parameters skips straight to the
            // refresh below.
            if (args.Parameters.Length > 0)
            {
                string commandType = args.Parameters[0];
                try
                {
                    ProcessCommand(args, commandType);
                }
                catch (Exception ex)
                {
                    // Any failure in a command, including a missing parameter or a non-boolean
                    // flag, is written to the output as a hidden field carrying the message, ahead
                    // of the refreshed grid.
                    new HiddenField() { ID = "audSrcHiddenField", Value = ex.Message }.RenderControl(args.Output);
                }
            }

            // The grid is rebuilt and rendered even after a failed or unknown command, so the
            // client always receives the current configuration.
            BuildClientTemplates();  // Client templates are lost with callback...

            // install the grid data source
            Grid1.DataSource = BuildDataSet();
            // instruct the grid to get the define
            // columns and subtables from it
            Grid1.DataBind();

            Grid1.RenderControl(args.Output);
        }


        #region Build Client Templates

        private void BuildClientTemplates()
        {
            // Edit and remove links pass the row's client id and its Type value, so client script
            // can tell repository rows from folder rows.
            ClientTemplate editGridTemplate = new ClientTemplate();
            editGridTemplate.ID = "Level1EditTemplate";
            editGridTemplate.Text = "<a href=\"#\" onclick=\"editGrid('## DataItem.ClientId ##',## DataItem.GetMember('Type').get_value() ##);return false;\"> " + App_GlobalResources.Strings.EditGridItem + " </a>| <a href=\"#\" onclick=\"deleteRow('## DataItem.ClientId ##',## DataItem.GetMember('Type').get_value() ##);return false;\"> " + App_GlobalResources.Strings.Remove + "</a>";
            Grid1.ClientTemplates.Add(editGridTemplate);

            string level1DisplayTemplateStr = "DataItem.GetMember('Type').get_value() == GridEntryType.Repository";
            // Used for rows whose Type is not Repository. It shows Folder.gif, the Path in slot
            // {2} and the uppercased server name in slot {1}, inside a span whose dir comes from
            // lString.htmlDir.
            string repTemplateStr = @"String.format(""{0} {2} (<span dir={3}>{1}</span>)"",'<img src=""images/Folder.gif"" />',DataItem.GetMember('ServerName').get_value().toUpperCase(),DataItem.GetMember('Path').get_value(),""" + lString.htmlDir + @""")";
            // Used for Repository rows: the same layout with Repository.gif and the repository
            // name in place of the path.
            string dataSrcTemplateStr = @"String.format(""{0} {2} (<span dir={3}>{1}</span>)"",'<img src=""images/Repository.gif"" />',DataItem.GetMember('ServerName').get_value().toUpperCase(),DataItem.GetMember('RepositoryName').get_value()" +
                ",\"" + lString.htmlDir + "\")";
            // The ## markers wrap a client-side expression, and the JavaScript ternary picks one
            // of the two formats for each row.
            string level1DisplayTemplates = string.Format("## ({0} ? {1} : {2}) ##", level1DisplayTemplateStr, dataSrcTemplateStr, repTemplateStr);
            ClientTemplate template = new ClientTemplate();
            template.ID = "Level1DisplayTemplate";
            template.Text = level1DisplayTemplates;
            Grid1.ClientTemplates.Add(template);

            // Separates the update and cancel links in both edit command templates.
            string splitStr = " | ";

            /////  -- Level1  --------------
            ClientTemplate editTemplate = new ClientTemplate();
            editTemplate.ID = "EditCommandTemplate";
            {
                // Level1 updates go through DisplayPathTemplateObj.updateData, while the Level2
                // template below uses editRow; both cancel with editCancel.
                string updateStr = String.Format("{0}{1}{2}",
                    @"<a href=""#"" onclick=""DisplayPathTemplateObj.updateData();return false;"">",
                    App_GlobalResources.Strings.UpdateGridItem, "</a>");
            string cancelStr = String.Format("{0}{1}{2}",
                @"<a href=""#"" onclick=""editCancel();return false;"">",
                App_GlobalResources.Strings.CancelGridItem, "</a>");
                editTemplate.Text = string.Format("{0}{1}{2}", updateStr, splitStr, cancelStr);
            }
            Grid1.ClientTemplates.Add(editTemplate);

            //////  -- Level2  --------------
            ClientTemplate editTemplateLevel2 = new ClientTemplate();
            editTemplateLevel2.ID = "EditCommandTemplateLevel2";
            {
                string updateStr = String.Format("{0}{1}{2}",
                    @"<a href=""#"" onclick=""editRow();return false;"">",
                    App_GlobalResources.Strings.UpdateGridItem, "</a>");
                string cancelStr = String.Format("{0}{1}{2}",
                    @"<a href=""#"" onclick=""editCancel();return false;"">",
                    App_GlobalResources.Strings.CancelGridItem, "</a>");
                editTemplateLevel2.Text = string.Format("{0}{1}{2}", updateStr, splitStr, cancelStr);
            }
            Grid1.ClientTemplates.Add(editTemplateLevel2);
            /////////////////////////////////

            string starText = "******";
            // Level2 password cells always show six stars, whatever the cell holds.
            ClientTemplate passwordTemplate = new ClientTemplate();
            passwordTemplate.ID = "PasswordTemplateLevel2";
            passwordTemplate.Text = starText;
            Grid1.ClientTemplates.Add(passwordTemplate);
        }
        #endregion

        #region Build DataSet

        /// <summary>
        /// Fetches a fresh configuration on each call. The relation from Level1.DataSourceKey to
        /// Level2.DataSourceKey makes each credential row a child of the repository row with the
        /// same key. Folder rows get no children.
        /// </summary>
        public DataSet BuildDataSet()
        {
            AuditRemoting.IConfig config = AuditRemoting.Client.GetConfiguration();

            System.Data.DataTable level1Table = new System.Data.DataTable("Level1");
            Level1DefColumns(level1Table);
            FillLevel1Data(level1Table, config);

            System.Data.DataTable level2Table = new DataTable("Level2");
            Level2DefColumns(level2Table);
            FillLevel2Data(level2Table, config);

            DataSet ds = new DataSet();
            ds.Tables.Add(level1Table);
            ds.Tables.Add(level2Table);
            ds.Relations.Add(ds.Tables["Level1"].Columns["DataSourceKey"], ds.Tables["Level2"].Columns["DataSourceKey"]);

            return ds;
        }

        /// <summary>
        /// DataSourceKey is the primary key, so a second Level1 row with the same key is rejected
        /// when added.
        /// </summary>
        private static void Level1DefColumns(System.Data.DataTable level1Table)
        {
            DataColumn mColumn;
            DataColumn[] mPKey = new DataColumn[1];

            mColumn = new DataColumn();
            mColumn.DataType = System.Type.GetType("System.String");
            mColumn.ColumnName = "DataSourceKey";
            mPKey[0] = mColumn;
            level1Table.Columns.Add(mColumn);

            mColumn = new DataColumn();
            mColumn.DataType = System.Type.GetType("System.String");
            mColumn.ColumnName = "ServerName";
            level1Table.Columns.Add(mColumn);

            mColumn = new DataColumn();
            mColumn.DataType = System.Type.GetType("System.String");
            mColumn.ColumnName = "Path";
            level1Table.Columns.Add(mColumn);

            mColumn = new DataColumn();
            mColumn.DataType = System.Type.GetType("System.String");
            mColumn.ColumnName = "RepositoryName";
            level1Table.Columns.Add(mColumn);

            mColumn = new DataColumn();
            mColumn.DataType = typeof(GridEntryType);
            mColumn.ColumnName = "Type";
            level1Table.PrimaryKey = mPKey;
            level1Table.Columns.Add(mColumn);

        }

        /// <summary>
        /// Adds repository rows first, then folder rows, from two separate calls to the
        /// configuration.
        /// </summary>
        private static void FillLevel1Data(System.Data.DataTable level1Table, AuditRemoting.IConfig config)
        {
            AuditRemoting.ConfigInfo[] repositoryConfigInfos = config.GetRepositories();

            foreach (AuditRemoting.ConfigInfo rep in repositoryConfigInfos)
            {
                AuditRemoting.ObnevioInfo lfInfo = rep.LfInfo;

                DataRow nRow = level1Table.NewRow();
                // For server SRV and repository Repo the key is "SRV::Repo", matching the Level2
                // key built in FillLevel2Data.
                nRow["DataSourceKey"] = string.Format("{0}::{1}", lfInfo.ServerName, lfInfo.RepositoryName);
                nRow["Type"] = GridEntryType.Repository;
                nRow["ServerName"] = lfInfo.ServerName;
                nRow["Path"] = "";
                nRow["RepositoryName"] = lfInfo.RepositoryName;
                level1Table.Rows.Add(nRow);
            }

            AuditRemoting.DataSource[] dataSources = config.GetDataSources();

            foreach (AuditRemoting.DataSource source in dataSources)
            {
                DataRow nRow = level1Table.NewRow();

                string path = source.Path;
                string serverName = "";
                
                // A UNC path such as \\FS1\share splits into "", "", "FS1", "share", so index 2
                // holds the server name.
                if (path.StartsWith(@"\\")) 
                {
                    string[] splitPath = path.Split('\\');
                    if (splitPath.Length >= 2)
                    {
                        serverName = splitPath[2];
                    }
                }
                else
                // Probably doesn't "fix" the invalid configuration data, but at least
                // we don't throw and display a screen of doom now
                {
                    // Any other path is attributed to the local machine, so C:\Data gets this
                    // machine's name.
                    serverName = System.Environment.MachineName.ToString();
                }

                JsEscape(path);
                // The path is encoded so the key part after "::" holds only letters, digits and
                // escapes: \\FS1\share on FS1 gives "FS1::%5c%5cFS1%5cshare".
                nRow["DataSourceKey"] = string.Format("{0}::{1}", serverName, UrlEncode(path));
                nRow["Type"] = GridEntryType.Folder;
                nRow["ServerName"] = serverName;
                nRow["Path"] = path;
                nRow["RepositoryName"] = "";
                try
                {
                    level1Table.Rows.Add(nRow);
                }

                catch (DataException)
                // A duplicate key won't happen (since path verified before adding)
                // but just in case, we'll handle this
                {
                    // On a duplicate key no row is added and this path is removed from the
                    // configuration.
                    config.RemoveDataSource(path);
                }
            }
        }

        /// <summary>
        /// DataSourceKey is the primary key here too, so each repository key has one credential
        /// row.
        /// </summary>
        private static void Level2DefColumns(System.Data.DataTable level2Table)
        {
            DataColumn mColumn;
            DataColumn[] mPKey = new DataColumn[1];

            mColumn = new DataColumn();
            mColumn.DataType = System.Type.GetType("System.String");
            mColumn.ColumnName = "ServerName";
            level2Table.Columns.Add(mColumn);

            mColumn = new DataColumn();
            mColumn.DataType = System.Type.GetType("System.String");
            mColumn.ColumnName = "RepositoryName";
            level2Table.Columns.Add(mColumn);

            mColumn = new DataColumn();
            mColumn.DataType = System.Type.GetType("System.String");
            mColumn.ColumnName = "UserName";
            level2Table.Columns.Add(mColumn);

            mColumn = new DataColumn();
            mColumn.DataType = System.Type.GetType("System.String");
            mColumn.ColumnName = "Password";
            level2Table.Columns.Add(mColumn);

            mColumn = new DataColumn();
            mColumn.DataType = System.Type.GetType("System.Boolean");
            mColumn.ColumnName = "WindowsAuth";
            level2Table.Columns.Add(mColumn);

            mColumn = new DataColumn();
            mColumn.DataType = System.Type.GetType("System.Boolean");
            mColumn.ColumnName = "UseSSL";
            level2Table.Columns.Add(mColumn);

            mColumn = new DataColumn();
            mColumn.DataType = System.Type.GetType("System.String");
            mColumn.ColumnName = "DataSourceKey";
            level2Table.Columns.Add(mColumn);

            mPKey[0] = mColumn;
            level2Table.PrimaryKey = mPKey;
        }

        /// <summary>
        /// Adds one row per repository; only the placeholder goes into the Password column, never
        /// the stored password.
        /// </summary>
        private static void FillLevel2Data(System.Data.DataTable level2Table, AuditRemoting.IConfig config)
        {
            AuditRemoting.ConfigInfo[] repositoryConfigInfos = config.GetRepositories();

            foreach (AuditRemoting.ConfigInfo rep in repositoryConfigInfos)
            {
                AuditRemoting.ObnevioInfo lfInfo = rep.LfInfo;

                DataRow nRow = level2Table.NewRow();
                nRow["ServerName"] = lfInfo.ServerName;
                nRow["RepositoryName"] = lfInfo.RepositoryName;
                nRow["UserName"] = lfInfo.UserName;
                nRow["Password"] = PasswordPlaceholder;
                nRow["WindowsAuth"] = false; // we always store FALSE, even if true: not read from DB
                nRow["UseSSL"] = lfInfo.UseSSL;
                nRow["DataSourceKey"] = string.Format("{0}::{1}", lfInfo.ServerName, lfInfo.RepositoryName);

                level2Table.Rows.Add(nRow);
            }
        }
        #endregion

        #region Process Commands
        /// <summary>
        /// Arguments arrive by position in args.Parameters, and the positions differ by command.
        /// addRepository reads the flags at 6 and 7 as Windows auth and SSL, while editRepo reads
        /// them as SSL and create-audit-database. Convert.ToBoolean accepts only "true" or "false"
        /// in any case; other text throws, and UpdateGridCallback reports it.
        /// </summary>
        private static void ProcessCommand(ComponentArt.Web.UI.CallBackEventArgs args, string type)
        {
            switch (type)
            {
                case "addRepository":
                    {
                        string repository = args.Parameters[1];
                        string userName = args.Parameters[2];
                        string password = args.Parameters[3];
                        string serverName = args.Parameters[4];
                        bool useWindowsAuth = Convert.ToBoolean(args.Parameters[6]);
                        bool useSSL = Convert.ToBoolean(args.Parameters[7]);

                        AuditRemoting.IConfig config = AuditRemoting.Client.GetConfiguration();
                        config.AddRespository(repository, serverName, userName, password, "", useSSL, useWindowsAuth);
                    }
                    break;
                case "addFolder":
                    {
                        //Add Folder
                        string path = args.Parameters[2];
                        // Only Parameters[2] is read for the folder path.
                        AuditRemoting.IConfig config = AuditRemoting.Client.GetConfiguration();
                        config.AddDataSource(path);
                    }
                    break;
                case "removeRepo":
                    {
                        //Remove Repository
                        string s = args.Parameters[1];
                        // For "3 SRV::Repo" the groups are "3", "SRV" and "Repo"; the greedy
                        // second group makes the split fall at the last "::".
                        Regex regex = new Regex("^(\\d+) (.*)::(.*)$", RegexOptions.IgnoreCase);
                        Match match = regex.Match(s);
                        // A successful match is at least four characters long, as in "0 ::", so
                        // this test passes exactly when the pattern matched; otherwise nothing is
                        // removed.
                        if (match.Length > 1)
                        {
                            string repository = match.Groups[3].Value;

                            AuditRemoting.IConfig config = AuditRemoting.Client.GetConfiguration();
                            config.RemoveRepository(repository);
                        }
                    }
                    break;
                case "removeFolder":
                    {
                        //Remove Folder
                        string s = args.Parameters[1];
                        Regex regex = new Regex("^(\\d+) (.*)::(.*)$", RegexOptions.IgnoreCase);
                        Match match = regex.Match(s);
                        if (match.Length > 1)
                        {
                            string source = match.Groups[3].Value;
                            // Group 3 holds the UrlEncode'd path from the Level1 key, so "5
                            // FS1::%5c%5cFS1%5cshare" removes \\FS1\share.
                            source = UrlDecode(source);
                            AuditRemoting.IConfig config = AuditRemoting.Client.GetConfiguration();
                            config.RemoveDataSource(source);
                        }
                    }
                    break;
                case "editRepo":
                    {
                        string repository = args.Parameters[1];
                        string userName = args.Parameters[2];
                        string password = args.Parameters[3];
                        string serverName = args.Parameters[4];
                        bool useSSL = Convert.ToBoolean(args.Parameters[6]);
                        bool createAuditDB = Convert.ToBoolean(args.Parameters[7]);

                        AuditRemoting.IConfig config = AuditRemoting.Client.GetConfiguration();
                        AuditRemoting.ConfigInfo[] repositories = config.GetRepositories();
                        AuditRemoting.ObnevioInfo repositoryInfo = null;
                        // The first repository whose name matches, ignoring case, is used; if none
                        // matches, the command does nothing.
                        foreach (AuditRemoting.ConfigInfo rep in repositories)
                        {
                            if (rep.LfInfo.RepositoryName.Equals(repository, StringComparison.InvariantCultureIgnoreCase))
                            {
                                repositoryInfo = rep.LfInfo;
                                break;
                            }
                        }

                        if (repositoryInfo != null)
                        {
                            // The client sends the placeholder back when the password was not
                            // changed, so the stored password is kept.
                            if (password == PasswordPlaceholder)
                            {
                                password = repositoryInfo.Password;
                            }
                            // The stored Guid and audit database name are passed through
                            // unchanged.
                            config.ChangeRepository(repository, serverName, userName, password, repositoryInfo.Guid, repositoryInfo.AuditDBName, useSSL, createAuditDB);
                        }
                    }
                    break;
                case "editFolder":
                    {
                        string oldPath = args.Parameters[1];
                        string newPath = args.Parameters[2];

                        AuditRemoting.IConfig config = AuditRemoting.Client.GetConfiguration();
                        // Both paths are passed on as received, without UrlDecode.
                        config.ChangeDataSource(oldPath, newPath);
                    }
                    break;
                // Unknown command names are ignored; the caller still refreshes the grid.
                default:
                    break;
            }
        }

        #endregion
    }
}
