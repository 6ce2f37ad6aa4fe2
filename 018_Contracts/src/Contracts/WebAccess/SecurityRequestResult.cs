/*
 * Declares an empty class; its instances carry no data of their own.
 */
using System.Web;
using Obnevio.RepositoryAccess;
using Obnevio.WebAccess.Common.Security;

namespace Contracts.WebAccess
{
    public class SecurityRequestResult
    {
    }
}
