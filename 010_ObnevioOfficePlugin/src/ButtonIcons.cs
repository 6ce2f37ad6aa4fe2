using System.Drawing;

namespace Obnevio.OfficePlugin
{
    /// <summary>
    /// The Outlook add-in's button icons, in their plainest form: blank 16-pixel images.
    /// </summary>
    internal static class ButtonIcons
    {
        private static Bitmap Icon()
        {
            return new Bitmap(16, 16);
        }

        internal static Bitmap SaveToLF { get { return Icon(); } }
        internal static Bitmap SaveToLFPresetFolder { get { return Icon(); } }
        internal static Bitmap SaveAttachmentToLF { get { return Icon(); } }
        internal static Bitmap AppObnevio { get { return Icon(); } }
        internal static Bitmap InfoAttachDocument { get { return Icon(); } }
        internal static Bitmap Help { get { return Icon(); } }
        internal static Bitmap ObnevioWebSite { get { return Icon(); } }
        internal static Bitmap ObnevioSupportSite { get { return Icon(); } }
    }
}
