/*
 * Reports whether EXIF data was found, an error message, and a non-generic dictionary of values.
 */
using System.Collections.Generic;


namespace Contracts.WebAccess
{
    public class ImageExifData
    {
        public bool hasExifData;
        public string errorMessage;
        public System.Collections.IDictionary exifData;

    }
}
