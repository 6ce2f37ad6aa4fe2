/*
 * Plain record of one access right's number, display name and granted flag, with its category
 * number, name and display name.
 */
using Obnevio.RepositoryAccess;
using Obnevio.WebAccess.Common.Util;
using Obnevio.WebAccess.Resources;
using Web.Util;

namespace Contracts.WebAccess
{
    public class RightsGranted
    {
        public int AccessRight;
        public string AccessRightDisplayName;
        public bool Granted;
        public int CategoryNum;
        public string CategoryName;
        public string CategoryDisplayName;
    }
}
