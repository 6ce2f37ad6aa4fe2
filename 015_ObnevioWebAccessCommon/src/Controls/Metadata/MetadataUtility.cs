/*
 * Builds client IDs for child elements from a parent control's ClientID.
 */
using System.Web.UI.WebControls;

namespace Obnevio.WebAccess.Common.Controls.Metadata{
	internal class MetadataUtility {
		private MetadataUtility(){ }

		/// <summary>
		/// For example, parent ClientID grid1 and controlID list give grid1_list.
		/// </summary>
		public static string CreateClientID(WebControl parentControl, string controlID){
			return string.Format("{0}_{1}", parentControl.ClientID, controlID);
		}
	}
}
