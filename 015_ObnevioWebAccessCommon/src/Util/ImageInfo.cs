/*
 * Holds one image entry: a document ID, an image path and a bitmap. The constructor starts them at
 * int.MinValue, an empty path and null, which mark them as unset.
 */
using Obnevio.Imaging;
using System;

namespace Obnevio.WebAccess.Common.Util
{
    public class ImageInfo
    {
        #region Property

        public int m_docmentIDs { get; set; }
        public String m_imagePaths { get; set; }
        public LfiWriteableBitmap m_lfiBitmaps { get; set; }
        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        public ImageInfo()
        {
            m_docmentIDs = int.MinValue;
            m_imagePaths = "";
            m_lfiBitmaps = null;
        }
    }
}
