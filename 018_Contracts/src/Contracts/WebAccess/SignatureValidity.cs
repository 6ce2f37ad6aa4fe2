namespace Contracts.WebAccess
{
    /// <summary>
    /// Whether a digital signature checked out (SignatureValidityClass.Status): not checked yet,
    /// valid, or not.
    /// </summary>
    public enum SignatureValidity
    {
        Undefined,
        Success,
        Failure,
    }
}
