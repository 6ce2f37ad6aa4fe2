using System.Security.Cryptography;

namespace Web.Util.Crypto
{
    /// <summary>
    /// The OutputBlobVersion versions that can be written out by BlobEncryptor
    /// </summary>
    public enum BlobVersion
    {
        /// <summary>
        /// Numbers are explicit so a stored version value keeps its meaning.
        /// </summary>
        Version1 = 1,
        Version2 = 2
    }
}
