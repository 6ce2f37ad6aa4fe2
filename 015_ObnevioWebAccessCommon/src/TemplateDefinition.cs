/*
 * Carries template data for the client: TemplateInfo holds a template's ID and name, while
 * TemplateDefinition also holds the template's field IDs, in template order, with the name
 * HTML-encoded.
 */
namespace Obnevio.WebAccess.Common
{
    using System.Web;
    using LFSO91Lib;

    /**
     * A template from the Obnevio Repository -- sent to the
     * client, which can then JSON encode into an object.
     */
    public class TemplateInfo
    {
        public int id;
        public string name;

        protected internal TemplateInfo()
        {
        }

        public TemplateInfo(LFTemplate template)
        {
            id = template.ID;
            // The name is stored as given here, whereas TemplateDefinition HTML-encodes it.
            name = template.Name;
        }

        public TemplateInfo(int myId, string myName)
        {
            id = myId;
            name = myName;
        }
    }

    public partial class TemplateDefinition
    {
        public int id;
        public string name;
        public int[] fields;
        public TemplateDefinition() { }
        public TemplateDefinition(LFTemplate template)
        {
            id = template.ID;
            name = HttpUtility.HtmlEncode(template.Name);
            fields = new int[template.Count];
            // The template is indexed from 1, so item i lands in slot i-1; a three-field template
            // fills fields[0] to fields[2].
            for (int i = 1; i <= template.Count; i++)
            {
                LFTemplateField field = (LFTemplateField)template[i];
                fields[i - 1] = field.ID;
            }
        }
    }
}
