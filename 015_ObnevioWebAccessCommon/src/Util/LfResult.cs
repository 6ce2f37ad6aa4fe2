namespace Obnevio.WebAccess.Common.Util
{
    /// <summary>
    /// A web service answer that failed on the server's side: the error's message in place of the
    /// value.
    /// </summary>
    public class LfResult<T>
    {
        public LfResult(string errorMessage)
        {
            ErrorMessage = errorMessage;
        }

        public T Value { get; set; }
        public string ErrorMessage { get; set; }
    }
}
