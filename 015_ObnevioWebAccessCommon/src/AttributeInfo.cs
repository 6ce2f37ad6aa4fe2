/*
 * Plain data holder for a named attribute's description, ID and flags; TemplateID starts empty.
 */
namespace Obnevio.WebAccess.Common
{
    public class AttributeInfo
    {
        public string Name;

        public string Description;

        public bool IsField;

        public bool IsIndexed;

        public string ID;

        public string TemplateID = "";
    }
}
