using System;
using System.Threading;

namespace WebAuditReport
{
    /// <summary>
    /// A trustee picked for a report filter; its id also names the filter's operand for it.
    /// </summary>
    [Serializable]
    public class User
    {
        private static int s_lastId;

        public string name;
        public int id;
        public UserType type = UserType.UNKNOWN;

        /// <summary>A new user gets an id no other user of this process has.</summary>
        public User()
        {
            id = Interlocked.Increment(ref s_lastId);
        }

        public User(string name, int id)
        {
            this.name = name;
            this.id = id;
        }
    }
}
