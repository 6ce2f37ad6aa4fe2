// Stand-in for the licence file reader: the licensee and term of a product's licence.
using System;

namespace Obnevio.LfLicense
{
    public partial class Application
    {
        public string Serial { get; set; }
        public string Company { get; set; }
        public DateTime? Expiration { get; set; }
    }
}
