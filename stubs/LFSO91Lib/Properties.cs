// Stand-in for the repository's older COM API (LFSO91Lib): its document engine (DocumentProcessor91, PdfExporter91) reads and writes pages through it.
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("DocumentProcessor91")]
[assembly: InternalsVisibleTo("PdfExporter91")]
