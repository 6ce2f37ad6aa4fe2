using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.WebStorage;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IdentityModel.Services;
using System.Web.UI.HtmlControls;

namespace Obnevio.WebAccess
{
	/// <summary>
	/// A temporary storage class to hold the error message and reporting time.  These are stored in the web server's memory (as
	/// user/client storage).  Error.aspx will retrieve the information from these objects.
	/// </summary>
	[Serializable]
	class ErrorInfo
	{
		public DateTime errorReportedUTC;
		public string errorMessage;
	}

	public class Error : ExpiringPage
	{
		protected Obnevio.WebAccess.Common.UtilControls.CssIncluder CssIncluder;
		protected HtmlGenericControl ErrMsg;
		protected HtmlAnchor LogoutLink;

		// there are four divs that we can toggle the visibility of
		//		GENERIC_MSG_DISPLAY
		//		CONTACT_ADMIN_DISPLAY
		//		DETAILS_MSG_DISPLAY
		//		RETURN_LINK_DISPLAY
		protected string GENERIC_MSG_DISPLAY = "block";
		protected string CONTACT_ADMIN_DISPLAY = "block";
		protected string DETAILS_MSG_DISPLAY = "none";
		protected string RETURN_LINK_DISPLAY = "none";
		protected string errorDetails = "";

		protected override void OnLoad(EventArgs e)
		{
			try
			{
				base.OnLoad(e);

				//   Case 1 -- Default. 
				//				request comes with no parameters.  Generic error message and 
				//				Contact Administrator error message are displayed

				//  Case 2 -- request comes with errGuid.
				//				An error message is retrieved from web storage and displayed.

				//  Case 3 -- request comes with err.  The parameter value should exist in string
				//				resources.  Depending on the error, we will change the visibility of
				//				the four divs.

				// check the response
				Response.Expires = 0;

				// case 2
				string errStorageKey = Request["errGuid"];
				if (!string.IsNullOrEmpty(errStorageKey))
				{

					try
					{
						// Messages are stored under their key by whoever redirects here; a missing
						// key leaves the generic display in place.
						IDictionary<string, ErrorInfo> globalDictionary = StorageCenterHelper.GetGlobalWebStorage().GetDictionary<ErrorInfo>("UserErrors", true, WebStorageTech.Database, WebStorageType.Global);

						ErrorInfo errorInfo;
						if (globalDictionary.TryGetValue(errStorageKey, out errorInfo))
						{
							this.errorDetails = errorInfo.errorMessage;
						}
					}
					catch (Exception ex)
					{
						// Log an error, but don't stop execution.
						Logger.LogImportantException(ex);
					}
				}

				// this err value is given after federated logout
				if (!string.IsNullOrEmpty(Request["offerLogout"]))
				{
					//in the case when we redirect to the error page with this parameter
					//we will allow the user to log out completely

					WSFederationAuthenticationModule federationService = FederatedAuthentication.WSFederationAuthenticationModule;
					// Builds the WS-Federation passive sign-out URL from the module's configured
					// issuer and realm, with no reply address.
					string redireUrl = WSFederationAuthenticationModule.GetFederationPassiveSignOutUrl(federationService.Issuer, federationService.Realm, null);

					LogoutLink.Visible = true;
					LogoutLink.HRef = redireUrl;					
				}

				// case 3
				string err = Request["err"];
				if (!string.IsNullOrEmpty(err))
				{
					try
					{
						string errString = "";
						// An err value with no matching resource is shown as its raw text, set as
						// InnerText so it is not interpreted as markup.
						errString = Obnevio.WebAccess.Resources.StringTable.GetString(err);
						
						ErrMsg.InnerText = string.IsNullOrEmpty(errString) ? err : errString;
						
						this.GENERIC_MSG_DISPLAY = "none";
						this.CONTACT_ADMIN_DISPLAY = "none";

						// Only an access-denied error shows the return link.
						if (err == "ACCESS_IS_DENIED")
						{
							this.RETURN_LINK_DISPLAY = "inline";
						}

					}
					catch (Exception)
					{
					}
				}
				else if (!string.IsNullOrEmpty(Request["needsetup"]))
				{
					this.GENERIC_MSG_DISPLAY = "none";
					this.CONTACT_ADMIN_DISPLAY = "none";

					ErrMsg.InnerText = Obnevio.WebAccess.Resources.StringTable.GetString("ERROR_NEED_SETUP");
				}
			}
			catch (Exception ex)
			{
				// Errors are logged and swallowed so the error page itself still renders.
				Logger.LogCriticalException(ex);
			}
		} // end OnLoad

	} // end Error
} // end namespace Obnevio.WebAccess
