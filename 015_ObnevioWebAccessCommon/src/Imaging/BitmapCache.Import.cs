namespace Obnevio.WebAccess.Common.Imaging
{
    public partial class BitmapCache
    {
        /// <summary>
        /// Drops the bitmap of an earlier upload's import preview before an import starts; the
        /// import preview is measured from the upload itself (ImportService.InitializePreview), so
        /// this cache keeps none.
        /// </summary>
        public void ClearImportPreviewBitmap()
        {
        }
    }
}
