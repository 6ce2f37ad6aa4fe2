using System.Linq;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

using Obnevio.WebAccess.Common;

namespace Obnevio.WebAccess.Dialogs
{
	/// <summary>
	/// This dialog allows the user to select pages from a pdf document 
    /// with a slider bar. The pdf generated will be anchored under the 
    /// selected folder.
	/// </summary>
	public partial class PageSelection : AngularDialog
	{
        /// <summary>
        /// Typed access to the master page; this dialog declares no load handler of its own.
        /// </summary>
        public AngularMasterDialog Master
        {
            get
            {
                return (AngularMasterDialog)base.Master;
            }
        }
	}
}
