using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Globalization;
using System.Xml;
using Obnevio.WebAccess.Controls;
using Obnevio.RepositoryAccess;
using Obnevio.WebAccess.Common;

namespace Obnevio.WebAccess
{
    /// <summary>
    /// Returns an OpenSearch RSS feed based on the search handle in the request.
    /// </summary>
    public class OpenSearchRSS : ConnectedPage
    {
        private string SearchHandle = null;
        private int DEFAULTENTRIES = 100;
        private int ListingID;

        //get columns we are going to output
        HashSet<string> BuildColumnMap()
        {
            // Keys are system columns as their numeric enum value, or "f" plus the field value for
            // fields.
            HashSet<string> columns = new HashSet<string>();

            // Any failure, such as a missing file or an unknown enum name, returns the columns
            // collected so far, possibly none.
            try
            {
                //load the xml file
                string xmlPath = Page.MapPath("Config/FederatedSearchColumns.xml");
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.Load(xmlPath);

                //get columns
                XmlNodeList nodeList = xmlDoc.SelectNodes("/FederatedSearchColumns/Mapping");
                for (int j = 0; j < nodeList.Count; j++)
                {
                    XmlNode node = nodeList[j];

                    //get the LF column code
                    XmlAttribute xmlAttribute = null;

                    xmlAttribute = node.Attributes["ObnevioColumn"];
                    string obnevioColumn;
                    if (xmlAttribute != null)
                    {
                        // The name must match a SystemColumn member and is stored as that member's
                        // number in text form.
                        obnevioColumn = ((int)Enum.Parse(typeof(SystemColumn), xmlAttribute.InnerText)).ToString();
                    }
                    else
                    {
                        xmlAttribute = node.Attributes["ObnevioField"];
                        if (xmlAttribute == null)
                        {
                            // Mappings with neither attribute are skipped.
                            continue;
                        }

                        obnevioColumn = "f" + xmlAttribute.InnerText;
                    }
                    // The set drops duplicate mappings.
                    columns.Add(obnevioColumn);
                }
            }
            catch (Exception)
            {
            }

            return columns;
        }

        //retrieve the distinct letters of the current short date format
        private string GetSearchDateFormat()
        {
            //gets dateformat string
            string format = System.Globalization.CultureInfo.CurrentUICulture.DateTimeFormat.ShortDatePattern;

            Dictionary<char, bool> dict = new Dictionary<char, bool>();

            //loops through dateformat
            string stringResult = string.Empty;
            for (int i = 0; i < format.Length; i++)
            {
                // Uppercasing before the check makes "m" and "M" count as the same letter.
                char c1 = char.ToUpper(format[i]);

                // if c1 is not a letter or dicitonary contains c1, dont process its string
                if (char.IsLetter(c1) && !dict.ContainsKey(c1))
                {
                    stringResult += c1.ToString();
                    dict.Add(c1, true);
                }
            }
            return stringResult;
        }
    }
}
