// Stand-in for the OpenXmlPowerTools library: the kinds of cell value.
namespace OpenXmlPowerTools
{
    public enum CellDataType
    {
        Boolean,
        Date,
        Number,
        String
    }
}
