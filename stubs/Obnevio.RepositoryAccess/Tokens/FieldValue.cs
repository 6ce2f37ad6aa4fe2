// Stand-in for the repository client SDK: the value a token context gives for a field.
namespace Obnevio.RepositoryAccess
{
    public class FieldValue
    {
        public object Data { get; set; }
    }
}
