// Stand-in for the AJAX Control Toolkit's input mask: the mask is browser script, which is not rebuilt; the control renders nothing.
using System.Web.UI;

namespace AjaxControlToolkit
{
    public class MaskedEditExtender : Control
    {
        public string TargetControlID { get; set; }
        public string Mask { get; set; }
        public string MaskType { get; set; }
        public string AcceptAMPM { get; set; }
    }
}
