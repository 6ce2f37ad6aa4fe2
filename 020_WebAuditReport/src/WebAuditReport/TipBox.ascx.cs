/*
 * Box control: ParseChildren with ChildControls as the default property places its nested markup
 * inside ChildPlaceHolder.
 */
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace WebAuditReport
{
    [ParseChildren(true, "ChildControls")]
    public partial class TipBox : UserControl 
    {
        protected PlaceHolder ChildPlaceHolder;

        public ControlCollection ChildControls
        {
            get
            {                
                return ChildPlaceHolder.Controls;
            }
        }
    }
}
