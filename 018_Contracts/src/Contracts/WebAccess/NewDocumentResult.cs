/*
 * Carries a new document's id, name and grandparent id as freely settable properties.
 */
namespace Contracts.WebAccess
{
    public class NewDocumentResult
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public int GrandParentID { get; set; }
    }
}
