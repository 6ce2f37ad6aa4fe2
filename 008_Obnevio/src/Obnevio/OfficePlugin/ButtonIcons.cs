using System.Drawing;

namespace Obnevio.OfficePlugin
{
    /// <summary>
    /// The Excel add-in's button icons, in their plainest form: blank images of the size each
    /// name gives (24 or 16 pixels).
    /// </summary>
    internal static class ButtonIcons
    {
        private static Bitmap Icon(int size)
        {
            return new Bitmap(size, size);
        }

        internal static Bitmap SaveToObnevio24 { get { return Icon(24); } }
        internal static Bitmap SaveToObnevioWhite24 { get { return Icon(24); } }
        internal static Bitmap CheckOutFromObnevioWhite24 { get { return Icon(24); } }
        internal static Bitmap CheckInToObnevioWhite24 { get { return Icon(24); } }
        internal static Bitmap UndoCheckOutFromObnevioWhite24 { get { return Icon(24); } }
        internal static Bitmap CheckInVersionComments24 { get { return Icon(24); } }
        internal static Bitmap EditMetdata16 { get { return Icon(16); } }
        internal static Bitmap OIHelp { get { return Icon(16); } }
        internal static Bitmap SiteObnevio { get { return Icon(16); } }
        internal static Bitmap SiteObnevioSupport { get { return Icon(16); } }
        internal static Bitmap CustomProperty { get { return Icon(16); } }
    }
}
