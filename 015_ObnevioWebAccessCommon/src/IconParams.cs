/*
 * Plain holder for an icon path and tooltip, plus left and right overlay images with their
 * tooltips.
 */
namespace Obnevio.WebAccess.Common
{
    public class IconParams
    {
        public string Src;
        public string Tooltip;
        public string LeftOverlay;
        public string LeftOverlayTooltip;
        public string RightOverlay;
        public string RightOverlayTooltip;
    }
}
