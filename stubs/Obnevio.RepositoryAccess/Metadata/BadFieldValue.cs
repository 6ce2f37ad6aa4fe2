// Stand-in for the repository client SDK: a field value of an entry that does not fit its field.
namespace Obnevio.RepositoryAccess
{
    public class BadFieldValue
    {
        internal BadFieldValue(string fieldName, int errorCode, string message)
        {
            ObjectName = fieldName;
            ErrorCode = errorCode;
            Message = message;
        }

        /// <summary>The field's name.</summary>
        public string ObjectName { get; private set; }
        /// <summary>9001: too long for the field; 9002: not one of the field's list values.</summary>
        public int ErrorCode { get; private set; }
        public string Message { get; private set; }
    }
}
