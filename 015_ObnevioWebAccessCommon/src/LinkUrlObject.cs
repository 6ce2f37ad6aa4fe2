namespace Obnevio.WebAccess.Common
{
    /// <summary>A link to a document of the e-mail basket: the page address and the part after it (the hash).</summary>
    public class LinkUrlObject
    {
        public string baseUrl;
        public string hashValue = string.Empty;
    }
}
