/*
 * Tracks which open Excel workbooks belong to which DocIdentity. Every read and write takes
 * officeObjsLock from the base collection. Lookups by workbook use the dictionary key, while
 * GetExcelWorkbook scans the values to go the other way. Dispose calls the base class first, then
 * releases each tracked workbook COM object and empties the map.
 */
using Obnevio.OfficePlugin.Base;
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Interop.Excel;
using System.Runtime.InteropServices;

namespace Obnevio.OfficePlugin
{
    internal class ExcelWorkbookCollection : OfficeDocumentCollection
    {
        private Dictionary<Workbook, DocIdentity> workbooks = new Dictionary<Workbook, DocIdentity>();

        internal ExcelWorkbookCollection()
        {
        }

        protected override IEnumerable<string> GetValidDocsPath()
        {
            // Select runs deferred, so the paths are read from the workbooks when the result is
            // enumerated.
            return workbooks.Select(obj => obj.Key.FullName);
        }

        public void AddExcelWorkbook(Workbook workBook, DocIdentity docId)
        {
            if (workBook == null)
                throw new ArgumentNullException("workBook");
            if (docId == null)
                throw new ArgumentNullException("docId");

            lock (officeObjsLock)
            {
                // The indexer replaces an existing mapping instead of throwing on a duplicate
                // workbook.
                workbooks[workBook] = docId;
            }
        }

        public void RemoveExcelWorkbook(Workbook workBook)
        {
            if (workBook == null)
                throw new ArgumentNullException("workBook");

            lock (officeObjsLock)
            {
                workbooks.Remove(workBook);
            }
        }

        /// <summary>
        /// Returns true for every non-null workbook. A missing entry gets a new DocIdentity, which
        /// is stored only when addToCollection is true. DocumentUnsaved is refreshed from the
        /// workbook's Saved flag on each call.
        /// </summary>
        public bool TryGetExcelWorkbookId(Workbook workBook, out DocIdentity docId, bool addToCollection = true)
        {
            docId = null;
            if (workBook == null)
                return false;

            lock (officeObjsLock)
            {
                if (!workbooks.TryGetValue(workBook, out docId))
                {
                    docId = new DocIdentity();
                    if (addToCollection)
                        workbooks[workBook] = docId;
                }
                docId.DocumentUnsaved = !workBook.Saved;
                return true;
            }
        }

        public Workbook GetExcelWorkbook(DocIdentity docId)
        {
            if (docId == null)
                throw new ArgumentNullException("docId");

            lock (officeObjsLock)
            {
                // A linear scan using DocIdentity.Equals. If nothing matches, FirstOrDefault gives
                // the default pair, which the next line detects.
                var pair = workbooks.FirstOrDefault(item => item.Value.Equals(docId)); ;
                if (!pair.Equals(default(KeyValuePair<Workbook, DocIdentity>)))
                    return pair.Key;
            }

            return null;
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            lock (officeObjsLock)
            {
                foreach (var pair in workbooks)
                {
                    try
                    {
                        // Release failures are swallowed so that one bad entry does not stop the
                        // others from being released.
                        Marshal.ReleaseComObject(pair.Key);
                    }
                    catch
                    {
                    }
                }
                workbooks.Clear();
            }
        }
    }
}
