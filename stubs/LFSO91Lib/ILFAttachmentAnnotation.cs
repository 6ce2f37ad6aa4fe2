// Stand-in for the repository's older COM API (LFSO91Lib): the ILFAttachmentAnnotation interface with the members that 015 calls
namespace LFSO91Lib
{
    public partial interface ILFAttachmentAnnotation : ILFAnnotation
    {
        string Filename { get; set; }
        string MimeType { get; set; }
        LFPoint Position { get; }
        ILFWriteStream WriteStream { get; }
        object Icon { get; set; }
    }
}
