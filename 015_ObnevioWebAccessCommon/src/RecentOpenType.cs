/*
 * Lists the kinds of recently opened items, with Unknown as 0.
 */
using Web.Util;
using Obnevio.WebAccess.Common;

namespace Obnevio.WebAccess.Common
{
    public enum RecentOpenType
    {
        Unknown = 0,
        OfficePlugin = 1,
        Edoc = 2,
        Pages = 3,
        Folder = 4
    }
}
