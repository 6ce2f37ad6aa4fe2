/*
 * Marked Serializable; describes a file by name, extension, type and token, with drag, exists and
 * versioned flags and an original document ID.
 */
using System;

namespace Contracts.WebAccess
{
    [Serializable]
    public class DocumentExistsResult
    {
        public string fileext { get; set; }
        public string filename { get; set; }
        public string filetype { get; set; }
        public string token { get; set; }
        public bool isDrag { get; set; }
        public bool exists { get; set; }
        public bool versioned { get; set; }
        public int origDocID { get; set; }
    }
}
