/*
 * Registers client script for the column selector, holds static localization and right-to-left
 * helpers, and defines a tree-view client template for date ranges. On load, the control reads the
 * column options of the hosting AuditPage. It registers a script that sets NOFILTER_COLS and a
 * "<ClientID>_desc" object, which maps each field ID to its name and description. lString looks
 * keys up in two resource sets and takes text direction and left/right alignment from the "ltr"
 * resource entry. The template builds fixed markup with localized edit and delete links.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Text;
using System.Web.Script.Serialization;

namespace WebAuditReport
{
    public partial class ColumnSelectorCtrl : System.Web.UI.UserControl
    {
        protected DropDownList _columnSelectionDropDown;

        /// <summary>
        /// Column names written to client script as NOFILTER_COLS; CriteriaListCtrl serializes this
        /// same array.
        /// </summary>
        public static string[] hideColumns = { "event_type",
                                             "new_sec_desc",
                                             "old_sec_desc",
                                             "bin_val",
                                             "custom_reason_data",
                                             "direction",
                                             "ann_access"};

        protected void Page_Load(object sender, EventArgs e)
        {
            registerJSColDesc();
        }

        private void registerJSColDesc()
        {
            // The direct cast throws InvalidCastException if the hosting page does not derive from
            // AuditPage.
            AuditPage page = (AuditPage)Page;
            OverallReportParams parameters = page.param;

            StringBuilder sb = new StringBuilder();
            sb.Append("<script language=\"javascript\">");
            var serializer = new JavaScriptSerializer();
            string listFieldsScript = String.Format("{0} = {1};", "NOFILTER_COLS",
                                                              serializer.Serialize(hideColumns));
            sb.Append(listFieldsScript);

            var listFormDescName = String.Format("{0}_{1}", this.ClientID, "desc");
            sb.AppendFormat("{0} = ", listFormDescName);

            // A later column with the same FieldID overwrites an earlier one, so each ID appears
            // once in the output.
            var listDesc = new Dictionary<string, JsFieldInfo>();
            foreach (var eventtypeGroup in parameters.options)
            {
                foreach (var columnOption in eventtypeGroup.options)
                {
                    listDesc[columnOption.FieldID] = new JsFieldInfo
                    {
                        n = columnOption.FieldName,
                        d = columnOption.FieldDescription
                    };
                }
            }
            // JavaScriptSerializer quotes and escapes the names and descriptions, giving
            // {"id":{"n":"Name","d":"Desc"}}.
            sb.Append(new JavaScriptSerializer().Serialize(listDesc));
            sb.Append("</script>");

            Type cstype = this.GetType();
            // Registered under the key "colDescriptions" and this control's type;
            // ClientScriptManager ignores any later registration with the same type and key.
            Page.ClientScript.RegisterClientScriptBlock(cstype, "colDescriptions", sb.ToString());
        }

        /// <summary>
        /// The short property names n and d become the keys of each serialized entry.
        /// </summary>
        internal class JsFieldInfo
        {
            public string n { get; set; }
            public string d { get; set; }
        }
    }

    /// <summary>
    /// This class is to hold localization helpers and constants.
    /// </summary>
    public static class lString
    {

        /// <summary>
        /// Looks the key up, ignoring case, in LocalizeStrings for the current UI culture. When
        /// that returns null it tries auditTableStrings. It returns null if neither set has the
        /// key.
        /// </summary>
        public static string localize(string key)
        {
            localizer.IgnoreCase = true;
            string localized = localizer.GetString(key);

            if (localized == null)
            {
                localizer2.IgnoreCase = true;
                localized = localizer2.GetString(key);
            }
            return localized;

        }

        public static string culture
        {
            get
            {
                return System.Globalization.CultureInfo.CurrentCulture.Name;
            }
        }

        /// <summary>
        /// Returns the localized value of the "ltr" key itself, so each language's resources supply
        /// its own direction string.
        /// </summary>
        public static string htmlDir
        {
            get
            {
                return localize("ltr");
            }
        }

        public static string htmlRight
        {
            get
            {
                // Under right-to-left the physical sides swap.
                return isRTL ? "Left" : "Right";
            }
        }

        public static string htmlLeft
        {
            get
            {
                return isRTL ? "Right" : "Left";
            }
        }

        public static string htmlRightLower
        {
            get
            {
                return isRTL ? "left" : "right";
            }
        }

        public static string htmlLeftLower
        {
            get
            {
                return isRTL ? "right" : "left";
            }
        }


        /// <summary>
        /// When isRTL, swaps left and right alignment on every column of every grid level. Columns
        /// with any other alignment, such as centered ones, stay as they are.
        /// </summary>
        public static void alignGrid(ComponentArt.Web.UI.Grid grid)
        {
            //sets all left alignments to the appropriate
            foreach (ComponentArt.Web.UI.GridLevel level in grid.Levels)
            {
                foreach (ComponentArt.Web.UI.GridColumn column in level.Columns)
                {
                    if (column.Align == ComponentArt.Web.UI.TextAlign.Left)
                    {
                        column.Align = gridLeftAlign;
                    }
                    else if (column.Align == ComponentArt.Web.UI.TextAlign.Right)
                    {
                        column.Align = gridRightAlign;
                    }
                }
            }
        }

        public static ComponentArt.Web.UI.TextAlign gridLeftAlign
        {
            get
            {
                return isRTL ? ComponentArt.Web.UI.TextAlign.Right : ComponentArt.Web.UI.TextAlign.Left;
            }
        }

        public static ComponentArt.Web.UI.TextAlign gridRightAlign
        {
            get
            {
                return isRTL ? ComponentArt.Web.UI.TextAlign.Left : ComponentArt.Web.UI.TextAlign.Right;
            }
        }


        public static bool isRTL
        {
            get
            {
                // Right-to-left only when the localized "ltr" entry is exactly "rtl"; a missing
                // entry gives null and therefore left-to-right.
                string dir = localize("ltr");
                return dir == "rtl";
            }
        }

        /// <summary>
        /// Both managers are created when lString is first used. If App_GlobalResources cannot be
        /// loaded, that first use fails with a type initialization error.
        /// </summary>
        private static System.Resources.ResourceManager localizer = new System.Resources.ResourceManager("Resources.LocalizeStrings", System.Reflection.Assembly.Load("App_GlobalResources"));
        private static System.Resources.ResourceManager localizer2 = new System.Resources.ResourceManager("Resources.auditTableStrings", System.Reflection.Assembly.Load("App_GlobalResources"));

    }

    public class LocalizedDateRangeTemplate : ComponentArt.Web.UI.ClientTemplate
    {
        public LocalizedDateRangeTemplate()
        {
            // The ##...## parts stay as client-template expressions on each data item. The edit
            // and delete links pass the item's parent ID and its own ID to OnEditDate and
            // OnDeleteDate.
            string markup = @"<table><tr><td>";
            string condition = @"<div>## DataItem.get_text() ##</div>";
            string editlink = @"<a class=""editlink"" onclick=""OnEditDate('##DataItem.get_parentNode().get_id()##', '##DataItem.get_id()##')"">" + WebAuditReport.lString.localize("EDIT") + "</a>";
            string deletelink = @"<a class=""editlink"" onclick=""OnDeleteDate('##DataItem.get_parentNode().get_id()##', '##DataItem.get_id()##')"">" + WebAuditReport.lString.localize("DELETE") + "</a>";
            markup += condition;
            markup += "</td></tr>";
            markup += "<tr><td>" + editlink + "|" + deletelink + "</td></tr></table>";
            Controls.Add(new System.Web.UI.LiteralControl(markup));
        }

        /// <summary>
        /// Builds the markup through the parameterless constructor, then sets the ID and adds
        /// itself to the tree view's client templates.
        /// </summary>
        public LocalizedDateRangeTemplate(ComponentArt.Web.UI.TreeView tv, string id)
            : this()
        {
            this.ID = id;
            tv.ClientTemplates.Add(this);
        }
    }
}
