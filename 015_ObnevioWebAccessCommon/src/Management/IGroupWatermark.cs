/*
 * Gets and sets one watermark property object as a whole.
 */
using Obnevio.WebAccess.Resources;

namespace Obnevio.WebAccess.Common.Management
{
    public interface IGroupWatermark
    {
        WebWatermark GetProperty();
        void SetProperty(WebWatermark wmProperty);
    }
}
