using System.Security.Cryptography;

/// <summary>
/// MD5 digest used for SIDs and hardware fingerprints (an identifier, not a security measure).
/// </summary>
internal static class LFMD5
{
    public static byte[] ComputeHash(byte[] data)
    {
        using (MD5 md5 = MD5.Create())
        {
            return md5.ComputeHash(data);
        }
    }
}
