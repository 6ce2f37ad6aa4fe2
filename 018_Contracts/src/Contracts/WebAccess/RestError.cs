/*
 * Error body with exception message, exception type, a general message and stack trace, all
 * strings.
 */
namespace Contracts.WebAccess
{
    public class RestError
    {
        public string ExceptionMessage { get; set; }
        public string ExceptionType { get; set; }
        public string Message { get; set; }
        public string StackTrace { get; set; }
    }
}
