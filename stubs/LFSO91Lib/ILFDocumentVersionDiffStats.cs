// Stand-in for the repository's older COM API (LFSO91Lib): the ILFDocumentVersionDiffStats interface with the members that 015 calls
namespace LFSO91Lib
{
    public partial interface ILFDocumentVersionDiffStats
    {
        int PagesAdded { get; }
        int PagesDeleted { get; }
        int PagesWithImageChanged { get; }
        int PagesWithTextChanged { get; }
        bool EdocChanged { get; }
        bool AltEdocChanged { get; }
        int FieldsAdded { get; }
        int FieldsDeleted { get; }
        int FieldsChanged { get; }
        bool TemplateChanged { get; }
        bool get_IsPageChanged(int p0);
        int AnnotationsAdded { get; }
        int AnnotationsChanged { get; }
        int AnnotationsDeleted { get; }
    }
}
