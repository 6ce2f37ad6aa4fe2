/*
 * Column selection page whose responses expire immediately, so browsers don't reuse cached copies.
 */
using System;

namespace WebAuditReport.ColumnSelection
{
	public partial class ColumnSelectionPage : AuditPage
	{
		protected void Page_Load(object sender, EventArgs e)
		{
            Response.Expires = 0;
		}
	}
}
