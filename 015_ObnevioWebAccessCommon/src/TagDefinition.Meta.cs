namespace Obnevio.WebAccess.Common
{
    public partial class TagDefinition
    {
        /// <summary>The tag's name as the user's language shows it (the tag properties), else its name.</summary>
        public string displayName;
        public PropertyCollection propertyCollection;
    }
}
