// Stand-in for the older document engine's LFPdfImporter91 type library: 015 imports its namespace but calls none of its types.
namespace LFPdfImporter91
{
    internal static class Namespace
    {
    }
}
