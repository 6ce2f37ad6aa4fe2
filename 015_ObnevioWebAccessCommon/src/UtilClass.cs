/*
 * Copies a database handle by creating a new LFConnectionClass, calling Clone with the original's
 * CurrentConnection, and returning the new connection's Database; a null database gives null.
 */
using LFSO91Lib;

namespace Obnevio.WebAccess.Common
{
    public class UtilClass
    {
        public static LFSO91Lib.LFDatabase CloneDatabase(LFSO91Lib.LFDatabase origDB)
        {
            if (origDB == null)
            {
                return null;
            }
            LFSO91Lib.LFConnection newConnection = CloneConnection(origDB.CurrentConnection);
            return newConnection.Database;
        }

        private static LFSO91Lib.LFConnection CloneConnection(LFSO91Lib.LFConnection origConn)
        {
            LFSO91Lib.LFConnection newConn = new LFSO91Lib.LFConnectionClass();
            newConn.Clone(origConn);
            return newConn;
        }
    }
}
