/*
 * Reports the result of a copy: an integer status, the new document's ID, name and path, and a
 * string-to-string page ID map that starts empty rather than null.
 */
using System;
using System.Collections.Generic;
using Obnevio.RepositoryAccess;

namespace Contracts.WebAccess
{
    public class CopyAsNewDocumentResult
    {
        public int status { get; set; }
        public int newDocID { get; set; }
        public string newDocName { get; set; }
        public string newDocPath { get; set; }
        public Dictionary<String, String> pageIdMap = new Dictionary<String, String>();
    }
}
