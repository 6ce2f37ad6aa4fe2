// Stand-in for the older document engine (PdfExporter91): the options of a PDF export (layers, pages, encryption, redaction and annotation handling).
using System;
using System.Collections.Generic;

namespace PdfExporter91
{
    public partial class ExportOptions : IExportOptions
    {
        public ExportOptions(EncryptionOptions encryption, RedactionOptions redaction, AnnotationOptions annotations)
        {
            Encryption = encryption;
            Redaction = redaction;
            Annotations = annotations;
            PagesToExport = new List<int>();
        }

        public EncryptionOptions Encryption { get; private set; }

        public RedactionOptions Redaction { get; private set; }

        public AnnotationOptions Annotations { get; private set; }

        public DocumentLayers Layers { get; set; }

        public int BitDepth { get; set; }

        /// <summary>The page numbers to export; empty exports every page.</summary>
        public List<int> PagesToExport { get; set; }

        public PdfConformances Conformance { get; private set; }

        public bool Lossless { get; private set; }

        public char TextBlackoutCharacter { get; private set; }

        public char TextBlackoutSpace { get; private set; }

        public readonly List<object> Watermarks = new List<object>();

        /// <summary>The checksum callback and its context; the stand-in keeps no checksums, so it is never called.</summary>
        public void SetChecksumMismatchDelegate(ChecksumMismatchCallback p0, IntPtr p1)
        {
        }

        public void SetPdfConformance(object p0)
        {
            Conformance = (PdfConformances)p0;
        }

        public void SetLossless(bool p0)
        {
            Lossless = p0;
        }

        public void AddWatermark(object p0)
        {
            Watermarks.Add(p0);
        }

        public void SetTextBlackoutCharacters(char p0, char p1)
        {
            TextBlackoutCharacter = p0;
            TextBlackoutSpace = p1;
        }
    }
}
