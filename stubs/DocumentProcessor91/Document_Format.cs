// Stand-in for the older document engine (DocumentProcessor91): the Document_Format constants that 015 names; values are the stand-in's own
namespace DocumentProcessor91
{
    public enum Document_Format
    {
        DF_TIFF = 0,
        DOCUMENT_FORMAT_PNG = 1,
        DOCUMENT_FORMAT_TIFFG4 = 2,
        Obnevio_Image = 3,
    }
}
