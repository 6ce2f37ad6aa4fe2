// Stand-in for the older document engine's ImagerEventInterfaceLib type library: 015 imports its namespace but calls none of its types.
namespace ImagerEventInterfaceLib
{
    internal static class Namespace
    {
    }
}
