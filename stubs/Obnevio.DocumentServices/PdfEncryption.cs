// Stand-in for the document services SDK: how an exported PDF is encrypted.
namespace Obnevio.DocumentServices
{
    public enum PdfEncryption
    {
        /// <summary>RC4 with a 128-bit key.</summary>
        Standard128 = 0,
        Rc4_128Enc = Standard128,
        /// <summary>AES with a 128-bit key.</summary>
        Aes128 = 1,
    }
}
