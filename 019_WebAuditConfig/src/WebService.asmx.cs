using System.Web;
using System.Web.Services;
// for Ajax component stuff
using System.Web.Script.Services;
using System.ComponentModel;
using AuditRemoting;

namespace WebAuditConfig
{
    /// <summary>
    /// Web service used by the pages' scripts
    /// </summary>
    [WebService(Namespace = "http://tempuri.org/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    [ToolboxItem(false)]

    //allows this web service to be called from an Ajax Script to perform the asynchronous call to the
    //server and not require a callback loop
    [ScriptService]
    public class WebServices : System.Web.Services.WebService
    {
        /// <summary>
        /// GetPercentCapacity uses the Remoting interface on the Config
        /// object to retrieve the percentage used of a particular repository.
        /// </summary>
        [WebMethod]
        public string GetPercentCapacity(string reposName)
        {
            double capacity;
            AuditRemoting.IImportStatus importStatus = AuditRemoting.Client.GetImportStatus();
            // The percentage is valid only when this returns true; otherwise the script receives
            // null.
            bool result = importStatus.GetPercentUsed(reposName, out capacity);
            if (result)
            {
                // The leading space separates the formatted capacity text from whatever the
                // calling script places before it.
                return " " + string.Format((string)HttpContext.GetGlobalResourceObject("Strings", "DBMS_Capacity"),
                        capacity);
            }
            else
            {
                return null;
            }
        }
    }
}
