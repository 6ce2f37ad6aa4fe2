namespace Obnevio.WebAccess.Common
{
    /// <summary>Bits of a directory account's userAccountControl attribute.</summary>
    public enum AccountControlFlags
    {
        ACCOUNTDISABLE = 0x2,
    }
}
