// Stand-in for the older document engine (DocumentProcessor91): how text is split into pages.
namespace DocumentProcessor91
{
    internal static class TextPages
    {
        public const int LinesPerPage = 60;
    }
}
