// Stand-in for the repository client SDK: a colour (a template's colour in listings).
namespace Obnevio.RepositoryAccess
{
    public struct LfColor
    {
        public byte A { get; set; }
        public byte R { get; set; }
        public byte G { get; set; }
        public byte B { get; set; }

        public int ToAbgr()
        {
            return (A << 24) | (B << 16) | (G << 8) | R;
        }
    }
}
