// Stand-in for the repository client SDK: an extended (WebDAV-style) property and its value.
namespace Obnevio.RepositoryAccess
{
    public class PropValue
    {
        public string Name { get; set; }
        public string Namespace { get; set; }
        public string Value { get; set; }
    }
}
