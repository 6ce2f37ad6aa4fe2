// Stand-in for the repository client SDK: a template's id as the management pages send it back.
namespace Obnevio.RepositoryAccess
{
    public partial class TemplateInfo
    {
        public TemplateInfo(int id) : this()
        {
            Id = id;
        }
    }
}
