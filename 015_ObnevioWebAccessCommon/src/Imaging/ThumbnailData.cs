/*
 * Holds thumbnail bytes and content type, initially an empty array and empty string.
 */
using System;

namespace Obnevio.WebAccess.Common.Imaging
{
    public class ThumbnailData
    {
        public byte[] data;
        public string contentType;

        public ThumbnailData()
        {
            clear();
        }

        /// <summary>
        /// Resets both fields to empty, non-null values, so data.Length reads zero afterwards.
        /// </summary>
        public void clear()
        {
            data = new Byte[0];
            contentType = "";
        }
    }
}
