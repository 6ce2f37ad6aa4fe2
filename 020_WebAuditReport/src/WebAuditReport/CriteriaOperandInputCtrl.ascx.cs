/*
 * Holds the input widgets for a criterion's operand. On each load it registers a client script
 * that maps every column to its data type, and fills the annotation, field type and page part
 * drop-downs. The type map comes from the hosting AuditPage's column options: FieldID is the key
 * and the DataField type's enum name is the value. Each drop-down is filled only while it is
 * empty, so items already present, such as those restored from view state, are not added twice.
 */
using System;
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
    public partial class CriteriaOperandInputCtrl : System.Web.UI.UserControl
    {
        protected DropDownList BooleanDropDown;
        protected TextBox StringTextBox;
        protected TextBox NumberTextBox;
        protected DropDownList AnnotationTypeDropDown;
        protected DropDownList FieldTypeDropDown;
        protected DropDownList PagePartTypeDropDown;
        protected DateRangePickerCtrl DateRangePickerCtrl1;
        protected Panel TrusteePickerChoice;
        protected Panel TrByPicker;
        protected Panel TrByString;
        protected TextBox TrusteeTB;
        protected FlagSelectionCtrl flagSelectCtrl;

        protected void Page_Load(object sender, EventArgs e)
        {
            RegisterJSColTypes();
            FillAnnotationTypes();
            FillFieldTypes();
            FillPagePartTypes();
        }
        private void FillAnnotationTypes()
        {
            // Each item shows the AnnotationTypeUtil text and carries the integer code as its
            // value; code 3, for example, gives value "3".
            if (AnnotationTypeDropDown.Items.Count == 0)
            {
                foreach (int o in AnnotationTypeUtil.AnnotationTypes)
                {
                    AnnotationTypeDropDown.Items.Add(new ListItem(AnnotationTypeUtil.AnnotationTypeToString(o), o.ToString()));
                }
            }
        }

        private void FillPagePartTypes()
        {
            if (PagePartTypeDropDown.Items.Count == 0)
            {
                foreach (int i in PagePartUtil.PageParts)
                {
                    PagePartTypeDropDown.Items.Add(new ListItem(PagePartUtil.PagePartToString(i), i.ToString()));
                }
            }
        }

        private void FillFieldTypes()
        {
            if (FieldTypeDropDown.Items.Count == 0)
            {
                foreach (FieldTypeUtil.PropType ft in Enum.GetValues(typeof(FieldTypeUtil.PropType)))
                {
                    // The item value is the enum's underlying value cast to a single char, the
                    // same one-character form that FieldTypeDisplay casts back to PropType.
                    FieldTypeDropDown.Items.Add(new ListItem(FieldTypeUtil.FieldTypeToString(ft), ((char)ft).ToString()));
                }
            }
        }

        //Register client side information for how to display each column (text box only, or text box with operator , or select list, or date)
        private void RegisterJSColTypes()
        {
            AuditPage page = (AuditPage)Page;
            OverallReportParams parameters = page.param;
            StringBuilder sb = new StringBuilder();
            sb.Append("<script language=\"javascript\">");
            string listFormDescName = String.Format("{0}_{1}", this.ClientID, "types");
            // Output shape is "<ClientID>_types" = {"id1" : "Name","id2" : "Name"}, with a comma
            // only before later entries. A repeated FieldID is written again, and in JavaScript
            // the later value wins.
            sb.AppendFormat("{0} = {{", listFormDescName);
            bool first = true;
            foreach (var eventtypeGroup in parameters.options)
            {
                foreach (var columnOption in eventtypeGroup.options)
                {
                    var FieldID = columnOption.FieldID;
                    // Format "G" sends the enum member name to the client, not the numeric code.
                    var ftype = columnOption.DataField.type.ToString("G");
                    if (!first)
                    {
                        sb.AppendFormat(",\"{0}\" : \"{1}\"", FieldID, ftype);
                    }
                    else
                    {
                        first = false;
                        sb.AppendFormat("\"{0}\" : \"{1}\"", FieldID, ftype);
                    }
                }
            }
            sb.Append("}");
            sb.Append("</script>");

            Type cstype = this.GetType();
            // Registered under "colTypes" and this control's type; only the first registration per
            // page is kept.
            Page.ClientScript.RegisterClientScriptBlock(cstype, "colTypes", sb.ToString());
        }
    }
}
