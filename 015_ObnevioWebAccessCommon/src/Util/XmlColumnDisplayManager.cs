/*
 * Declares an empty class whose only member is a parameterless constructor.
 */
using Obnevio.RepositoryAccess;
using System.Web;
using System.Web.Configuration;

namespace Obnevio.WebAccess.Common.Util
{
    public class XmlColumnDisplayManager
    {
        public XmlColumnDisplayManager()
        {
        }
    }
}
