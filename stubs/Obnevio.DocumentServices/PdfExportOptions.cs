// Stand-in for the document services SDK: flags of a PDF export (several names from different SDK versions share a value).
using System;

namespace Obnevio.DocumentServices
{
    [Flags]
    public enum PdfExportOptions
    {
        None = 0,
        Default = None,
        /// <summary>Page text goes under each page image as an invisible, searchable layer.</summary>
        IncludeText = 0x1,
        SuppressNoText = IncludeText,
        /// <summary>Pages without an image are written as their text (the exporter always does so).</summary>
        ExportTextOnly = 0x2,
        SuppressPdfAnnotations = 0x4,
        Suppress3dAnnotations = SuppressPdfAnnotations,
        ExportAnnotationsAsPdfAnnotations = 0x8,
        UseFullImagePages = 0x10,
        /// <summary>The file is written as PDF/A-1b: fonts embedded, XMP metadata, no transparency.</summary>
        ConvertToPdfa = 0x20,
        PdfA = ConvertToPdfa,
        PdfALevelB = ConvertToPdfa,
        PdfA2A = ConvertToPdfa,
    }
}
