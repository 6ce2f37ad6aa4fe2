// Stand-in for the OpenXmlPowerTools library: the horizontal alignments of a cell.
namespace OpenXmlPowerTools
{
    public enum HorizontalCellAlignment
    {
        Left,
        Center,
        Right
    }
}
