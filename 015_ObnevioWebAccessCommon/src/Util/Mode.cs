namespace Obnevio.WebAccess.Common.Util
{
    /// <summary>
    /// Where the web app runs: on the customer's own servers, or as the hosted (cloud) service.
    /// </summary>
    public enum Mode
    {
        OnPremise,
        Cloud,
    }
}
