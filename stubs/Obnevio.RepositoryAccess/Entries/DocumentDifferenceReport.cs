// Stand-in for the repository client SDK: what changed between two versions of a document.
namespace Obnevio.RepositoryAccess
{
    public class DocumentDifferenceReport
    {
        public int AnnotationAddedCount { get; set; }
        public int AnnotationChangedCount { get; set; }
        public int AnnotationDeletedCount { get; set; }
        public bool EdocChanged { get; set; }
        public int FieldAddedCount { get; set; }
        public int FieldChangedCount { get; set; }
        public int FieldDeletedCount { get; set; }
        public int PagesAdded { get; set; }
        public int PagesDeleted { get; set; }
        public int ImagePageChangedCount { get; set; }
        public int TextPageChangedCount { get; set; }
        public bool TemplateChanged { get; set; }
    }
}
