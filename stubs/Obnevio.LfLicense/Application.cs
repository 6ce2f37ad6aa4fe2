// Stand-in for the licence file reader: the licence of one product in a licence file.
using System.Collections.Generic;

namespace Obnevio.LfLicense
{
    public partial class Application
    {
        public int ProductID { get; set; }
        public string Version { get; set; }
        public List<string> Features { get; set; }
        public List<string> Connections { get; set; }
        public int? Databases { get; set; }
    }
}
