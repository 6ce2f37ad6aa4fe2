namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// Tells whether a trustee comes from Obnevio or from Windows.
    /// </summary>
    public enum TrusteeSource
    {
        ObnevioTrustee = 0,
        WindowsTrustee = 1
    }
}
