namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// How much of an exception the web services hand back: the root attribute ExceptionDetails
    /// of WebAccessConfig.xml ("CallstackDetails" adds the call stack to the message).
    /// </summary>
    public enum ExceptionDetails
    {
        MessageOnly = 0,
        CallstackDetails = 1,
    }

    public partial class WAConfiguration
    {
        public ExceptionDetails ExceptionDetailLevel
        {
            get
            {
                ExceptionDetails level;
                return System.Enum.TryParse(RootAttribute("ExceptionDetails"), true, out level) ? level : ExceptionDetails.MessageOnly;
            }
        }
    }
}
