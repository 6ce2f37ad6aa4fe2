// Stand-in for the older document engine's LFPdfExporter91 type library: 015 imports its namespace but calls none of its types.
namespace LFPdfExporter91
{
    internal static class Namespace
    {
    }
}
