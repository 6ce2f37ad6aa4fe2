using System.Linq;
using System.Web;

namespace Obnevio.WebAccess.Common
{
    public partial class TemplateDefinition
    {
        /// <summary>A template of the repository API: its id, HTML-encoded name and field ids in template order.</summary>
        public TemplateDefinition(Obnevio.RepositoryAccess.TemplateInfo template)
        {
            id = template.Id;
            name = HttpUtility.HtmlEncode(template.Name);
            fields = template.Fields.Select(f => f.Id).ToArray();
        }
    }
}
