/*
 * Holds two batch export limits, a general one and one for the WebAccessHelper.
 */
namespace Obnevio.WebAccess.Common
{
    public interface IExportSettings
    {
        long BatchExportLimit { get; set; }
        long WebAccessHelperBatchExportLimit { get; set; }
    }
}
