// Stand-in for the NeatUpload upload controls: whether moving an uploaded file may replace an existing file.
namespace Brettle.Web.NeatUpload
{
    public enum MoveToOptions
    {
        None,
        Overwrite
    }
}
