namespace Obnevio.WebAccess.Common.Util
{
    /// <summary>
    /// The priority of background work queued through ThreadPoolWrapper.
    /// </summary>
    public enum ThreadPoolPriority
    {
        Normal,
    }
}
