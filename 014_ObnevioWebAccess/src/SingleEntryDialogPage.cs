/*
 * Abstract base for Angular dialogs that act on one repository entry. If a derived page has set
 * theEntry by the time this OnLoad runs, it adds a small table with the entry's icon and name to
 * IconContainer. It then continues with the base dialog load; errors are logged and rethrown.
 */
using System;
using System.Web.UI;
using Obnevio.WebAccess.Common.Util;
using Obnevio.WebAccess.Common;
using System.Web.UI.WebControls;
using Obnevio.WebAccess.Common.UtilControls;
using System.Web.UI.HtmlControls;

namespace Obnevio.WebAccess
{
    public abstract class SingleEntryDialogPage : AngularDialog
    {
        public Obnevio.RepositoryAccess.EntryInfo theEntry { get; protected set; }
        protected HtmlGenericControl IconContainer { get; set;}

        protected override void OnLoad(EventArgs e)
        {
            try
            {
                // theEntry must be set before this point, for example by a derived OnLoad before
                // it calls this one; otherwise no icon or name is shown.
                if (theEntry != null)
                {
                    AddEntryNameAndIcon();
                }

                base.OnLoad(e);
            }
            catch (Exception ex)
            {
                Logger.LogImportantException(ex);
                throw;
            }
        }

        void AddEntryNameAndIcon()
        {
            // Pages without an IconContainer get nothing.
            if (IconContainer != null)
            {
                string entryName = this.theEntry.Name;
                string entryPath = this.theEntry.Path;
                WARepository repo = ConnectionManager.GetRepositoryHelper(this.Page.Session, this.theEntry.Session.Repository.Name);
                // The icon path is prefixed with "../", so it resolves one directory above the
                // page.
                string imageUrl = "../" + EntryHelper.GetIconPathFromEntry(this.theEntry.Id, repo.Database, this.Server);

                // structure:
                // table
                // |--tbody
                //    |--tr
                //       |--td
                //          |--img
                //       |--td
                //          |--span
                //             |--text(entryName)

                // container

                HtmlGenericControl container = IconContainer;
                container.Style.Add(HtmlTextWriterStyle.Margin, "0px 0px 3px 0px");
                container.Style.Add(HtmlTextWriterStyle.Overflow, "hidden");
                container.Style.Add(HtmlTextWriterStyle.Cursor, "default");
                // The full path appears as a hover tooltip, while only the name is shown.
                container.Attributes.Add("title", entryPath);

                // icon
                Image icon = new Image();
                icon.ImageUrl = imageUrl;

                // text
                HtmlGenericControl text = new HtmlGenericControl("span");
                // nowrap keeps the name on one line; the container's hidden overflow clips a long
                // name instead of wrapping it.
                text.Style.Add(HtmlTextWriterStyle.WhiteSpace, "nowrap");
                text.InnerText = entryName;

                // Cell
                TableCell imageCell = new TableCell();
                imageCell.Controls.Add(icon);

                TableCell textCell = new TableCell();
                textCell.Controls.Add(text);

                // Row
                TableRow row = new TableRow();
                row.Cells.Add(imageCell);
                row.Cells.Add(textCell);

                // Table
                Table data = new Table();
                data.Rows.Add(row);

                // The table is appended after any controls the container already holds.
                container.Controls.Add(data);
            }
        }
    }
}
