/*
 * Holds a serializable operand made of an integer id, a string value and an escape flag that
 * defaults to false; the copy constructor duplicates all three fields.
 */
using System;

namespace WebAuditReport
{
    [Serializable]
    public class Operand
    {
        public int id;
        public string val;
        public bool escape;
        public Operand(int id, string val)
        {
            this.id = id;
            this.val = val;
            escape = false;
        }
        public Operand(int id, string val, bool escape):this(id,val)
        {
            this.escape = escape;
        }
        public Operand(Operand op):this(op.id, op.val, op.escape)
        {
        }
    }
}
