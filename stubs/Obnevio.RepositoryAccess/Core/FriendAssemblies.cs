// Stand-in for the repository client SDK: the older COM API stand-ins (LFSO91Lib and its document engine) work on the same store records.
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("LFSO91Lib")]
