// Stand-in for the repository client SDK: the parts a page is stored in.
namespace Obnevio.RepositoryAccess
{
    public enum PagePart
    {
        Normal = 0,
        Image = Normal,
        Text = 1,
        Location = 2,
    }
}
