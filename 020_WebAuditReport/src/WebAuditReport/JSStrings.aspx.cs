using System.Linq;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Reflection;
using System.Web.Script.Serialization;

namespace WebAuditReport
{
    public partial class JSLocalize : System.Web.UI.Page
    {
        /// <summary>
        /// Writes a script that assigns JSLocalize, with every string resource in LocalizeJSStrings
        /// as a property. Example: "OK": "OK".
        /// </summary>
        protected override void Render(HtmlTextWriter writer)
        {
            writer.Write("JSLocalize = {\r\n");
            // Iterate over the static properties of LocalizeJSStrings and emit a javascript object containing the strings
            StringBuilder sb = new StringBuilder();
            foreach (var prop in typeof(Resources.LocalizeJSStrings).GetProperties(BindingFlags.NonPublic | BindingFlags.Static)) //can't serialize the public one, obj is null
            {
                // Adds the separator before every entry except the first. A property that is not a
                // string still causes a separator to be written.
                if (sb.Length > 0)
                {
                    sb.Append(", \r\n");
                }

                if (prop.PropertyType == typeof(string))
                {
                    // Serialize quotes and escapes the value, so each resource string becomes a
                    // valid JS literal.
                    sb.AppendFormat("\"{0}\": {1}", prop.Name, ser.Serialize((string)prop.GetValue(null, null)));
                }
            }
            writer.Write(sb.ToString());
            writer.Write("};\r\n");
        }

        static JavaScriptSerializer ser = new JavaScriptSerializer();
    }
}
