namespace Web.Util
{
    /// <summary>
    /// One message to the browser's long poll: its kind (see LongPollMessageKey) and its body.
    /// </summary>
    public class LongPollMessage
    {
        public string Key { get; set; }
        public object Message { get; set; }
    }
}
