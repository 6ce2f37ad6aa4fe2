/*
 * Page that shows a grid of repositories with purge settings. On every request Page_Load builds a
 * DataTable with RepositoryName, AutomaticallyDelete and RetentionTime columns, walks the
 * repositories from the configuration, and binds the table to Grid1.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace WebAuditConfig
{
    public class Purge : System.Web.UI.Page
    {
        protected System.Web.UI.ScriptManager ScriptManager1;
        protected ComponentArt.Web.UI.Grid Grid1;
        protected ComponentArt.Web.UI.ClientTemplate RetentionTemplate;
        protected ComponentArt.Web.UI.ClientTemplate EditTemplate;
        protected ComponentArt.Web.UI.ClientTemplate EditCommandTemplate;
        protected ComponentArt.Web.UI.GridServerTemplate RetentionTimeTemplate;

        /// <summary>
        /// Runs on postbacks too, so the grid is rebuilt and rebound on every request.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            PopulateRepositories();
        }
        private void PopulateRepositories()
        {
            DataTable PurgeTable = new DataTable();
            // Columns are a string name, a bool auto-delete flag and an int retention time; grid
            // fields and templates bind to these names.
            PurgeTable.Columns.Add("RepositoryName", typeof(string));
            PurgeTable.Columns.Add("AutomaticallyDelete", typeof(bool));
            PurgeTable.Columns.Add("RetentionTime", typeof(int));

            AuditRemoting.IConfig config = AuditRemoting.Client.GetConfiguration();
            foreach (AuditRemoting.ConfigInfo repoInfo in config.GetRepositories())
            {
            }
            Grid1.DataSource = PurgeTable;
            Grid1.DataBind();
        }
    }
}
