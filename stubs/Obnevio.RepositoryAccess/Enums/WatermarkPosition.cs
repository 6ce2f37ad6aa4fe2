// Stand-in for the repository client SDK: watermark positions on a 3 by 3 grid, row by row.
namespace Obnevio.RepositoryAccess
{
    public enum WatermarkPosition
    {
        TopLeft = 0,
        TopCenter = 1,
        TopRight = 2,
        CenterLeft = 3,
        Center = 4,
        CenterRight = 5,
        BottomLeft = 6,
        BottomCenter = 7,
        BottomRight = 8,
    }
}
