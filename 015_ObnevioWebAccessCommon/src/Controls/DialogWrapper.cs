/*
 * Builds a draggable, fixed-size dialog from the ComponentArt Dialog control. Its header, content
 * area and footer are hand-built HTML tables whose corner and edge cells are styled by CSS class.
 * The constructor creates the whole child tree, so every child ID exists before the page lifecycle
 * begins. OnLoad runs once client IDs are final: it hooks the header's mousedown to start a drag
 * and fills a literal with a script that registers a client-side waWindow.DialogWrapper under this
 * control's ClientID. RenderContents then writes the dialog followed by that script.
 */
using System;
using System.Data;
using System.Security.Permissions;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using ComponentArt.Web.UI;
using Obnevio.WebAccess.Common.Util;
using Obnevio.WebAccess.Resources;

namespace Obnevio.WebAccess.Common.Controls
{
    /// <summary>
    /// Callers and subclasses must hold at least Minimal ASP.NET hosting permission.
    /// </summary>
    [AspNetHostingPermission(SecurityAction.Demand, Level = AspNetHostingPermissionLevel.Minimal),
    AspNetHostingPermission(SecurityAction.InheritanceDemand, Level = AspNetHostingPermissionLevel.Minimal)]
    [ToolboxData("<{0}:DialogWrapper runat=server></{0}:DialogWrapper>")]
    public class DialogWrapper : System.Web.UI.WebControls.WebControl, INamingContainer
    {
        /// <summary>
        /// Inner ComponentArt dialog; every visible part of the wrapper lives inside its header,
        /// content and footer.
        /// </summary>
        protected Dialog m_cadialog;
        /// <summary>
        /// Holds the client creation script; its text stays empty until OnLoad sets it.
        /// </summary>
        protected LiteralControl m_creationScript;

        public DialogWrapper()
        {
            // Applied to the wrapper's own outer element, which WebControl renders around the
            // children.
            this.CssClass = "FFCursorFix";
            m_cadialog = new Dialog();
            // The wrapper is the dialog's naming container, so a fixed ID is unique on the page and
            // stays the same on every request.
            m_cadialog.ID = "Dialog";
            m_cadialog.Alignment = DialogAlignType.MiddleCenter;
            m_cadialog.AllowDrag = true; //Allow people to move the dialog
            m_cadialog.AllowResize = false; //Prevent the dialog from being resized
            m_cadialog.ContentCssClass = "ContentClass";
            // Added before its sections are filled, so the dialog is the first child and renders
            // ahead of the creation script added last.
            this.Controls.Add(m_cadialog);

            //Manually creating the header since we want to create it lol
            m_cadialog.Header = new DialogContent();
            // The header is one row of three cells: 8-wide left and right corner cells around a
            // middle cell that holds the title div and the close anchor.
            HtmlTable headerTable = new HtmlTable();
            headerTable.CellPadding = 0;
            headerTable.CellSpacing = 0;
            HtmlTableRow tr = new HtmlTableRow();
            HtmlTableCell td = new HtmlTableCell();
            td.Width = "8";
            td.Attributes["class"] = "DialogTopLeft";
            tr.Cells.Add(td);
            td = new HtmlTableCell();
            td.ID = "TopMiddle";
            td.VAlign = "middle";
            td.Attributes["class"] = "DialogTop";
            HtmlGenericControl titleDiv = new HtmlGenericControl("div");
            titleDiv.ID = "TitleDiv";
            titleDiv.Attributes["class"] = "DialogTitle";
            td.Controls.Add(titleDiv);
            HtmlAnchor closeButton = new HtmlAnchor();
            closeButton.ID = "CloseButton";
            closeButton.Attributes["class"] = "DialogClose";
            // This href does nothing by itself, so a click on the anchor neither navigates nor
            // reloads the page.
            closeButton.HRef = "javascript:void(0);";
            HtmlGenericControl closeText = new HtmlGenericControl("div");
            closeButton.Controls.Add(closeText);
            td.Controls.Add(closeButton);
            tr.Cells.Add(td);
            td = new HtmlTableCell();
            td.Width = "8";
            td.Attributes["class"] = "DialogTopRight";
            tr.Cells.Add(td);
            headerTable.Rows.Add(tr);
            m_cadialog.Header.Controls.Add(headerTable);

            //Manually adding the dialog content since we want to do it ourselves
            m_cadialog.Content = new DialogContent();
            // Uses the same three-column layout as the header: 8-wide side borders around a middle
            // cell with the iframe above the button panel.
            HtmlTable contentTable = new HtmlTable();
            contentTable.ID = "ContentTable";
            contentTable.CellPadding = 0;
            contentTable.CellSpacing = 0;
            HtmlTableRow contentRow = new HtmlTableRow();
            contentRow.VAlign = "top";
            HtmlTableCell leftCell = new HtmlTableCell();
            leftCell.Width = "8";
            leftCell.VAlign = "top";
            leftCell.Attributes["class"] = "DialogLeft";
            contentRow.Cells.Add(leftCell);

            HtmlTableCell middleCell = new HtmlTableCell();
            middleCell.Attributes["class"] = "DialogContent";
            //An Iframe lives under the middle cell
            HtmlGenericControl iframe = new HtmlGenericControl("iframe");
            iframe.ID = "iframe";
            iframe.Attributes["frameborder"] = "0";
            // Block display keeps the frame off the text baseline it would sit on as an inline
            // element, so no gap is left below it.
            iframe.Style["display"] = "block";
            middleCell.Controls.Add(iframe);
            HtmlGenericControl buttonsPanel = new HtmlGenericControl("div");
            buttonsPanel.ID = "buttonsPanel";
            buttonsPanel.Attributes["class"] = "DialogButtonPanel";
            HtmlButton okButton = new HtmlButton();
            okButton.ID = "OKButton";
            // The button captions come from StringTable under the keys OK, CANCEL and HELP, so
            // they follow its localization.
            okButton.InnerText = StringTable.GetString("OK");
            buttonsPanel.Controls.Add(okButton);
            HtmlButton cancelButton = new HtmlButton();
            cancelButton.ID = "CancelButton";
            cancelButton.InnerText = StringTable.GetString("CANCEL");
            buttonsPanel.Controls.Add(cancelButton);
            HtmlButton helpButton = new HtmlButton();
            helpButton.ID = "HelpButton";
            helpButton.InnerText = StringTable.GetString("HELP");
            buttonsPanel.Controls.Add(helpButton);
            middleCell.Controls.Add(buttonsPanel);

            contentRow.Cells.Add(middleCell);

            HtmlTableCell rightCell = new HtmlTableCell();
            rightCell.Width = "8";
            rightCell.VAlign = "top";
            rightCell.Attributes["class"] = "DialogRight";
            contentRow.Cells.Add(rightCell);

            contentTable.Rows.Add(contentRow);
            m_cadialog.Content.Controls.Add(contentTable);

            //Manually creating the footer
            m_cadialog.Footer = new DialogContent();
            // The footer mirrors the header with bottom corner cells, and the table is fixed at 8
            // high.
            HtmlTable footerTable = new HtmlTable();
            footerTable.CellPadding = 0;
            footerTable.CellSpacing = 0;
            footerTable.Height = "8";
            tr = new HtmlTableRow();
            td = new HtmlTableCell();
            td.Width = "8";
            td.Attributes["class"] = "DialogBottomLeft";
            tr.Cells.Add(td);
            td = new HtmlTableCell();
            td.ID = "BottomMiddle";
            td.Attributes["class"] = "DialogBottom";
            td.InnerHtml = "&nbsp;";    //By default ie6 would squish this until it was hella skinny, yay ie6!
            tr.Cells.Add(td);
            td = new HtmlTableCell();
            td.Width = "8";
            td.Attributes["class"] = "DialogBottomRight";
            tr.Cells.Add(td);
            footerTable.Rows.Add(tr);
            m_cadialog.Footer.Controls.Add(footerTable);

            // Added last so the script follows the dialog's markup in the output.
            m_creationScript = new LiteralControl();
            Controls.Add(m_creationScript);
        }

        /// <summary>
        /// Runs on every request, including postbacks, and rebuilds both the drag hook and the
        /// script from the current client IDs.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Dragging starts only from the header table, through the dialog's client object. Its
            // name is read here, once the wrapper sits in its naming container, as the script's is.
            ((HtmlTable)m_cadialog.Header.Controls[0]).Attributes["onmousedown"] = m_cadialog.ClientObjectId + ".StartDrag(event);";
            StringBuilder bob = new StringBuilder();
            bob.AppendLine("<script type='text/javascript'>");
            // With a wrapper ClientID of Dlg1 this writes waWindow.Dlg1 = new
            // waWindow.DialogWrapper(Dlg1_Dialog, 'Dlg1'). The dialog ID goes in unquoted, so it
            // is read as a script variable of that name and must already exist when this runs.
            bob.AppendFormat("waWindow.{0} = new waWindow.DialogWrapper({1}, '{0}');", this.ClientID, m_cadialog.ClientID);
            bob.AppendLine("</script>");
            m_creationScript.Text = bob.ToString();
        }

        /// <summary>
        /// Writes each child in collection order, the dialog and then the script literal, inside
        /// the outer element that WebControl renders.
        /// </summary>
        protected override void RenderContents(HtmlTextWriter output)
        {
            foreach (Control c in this.Controls)
            {
                c.RenderControl(output);
            }
        }
    }
}
