// Stand-in for the repository client SDK: an entry's place (the shape as EWKB and its description).
namespace Obnevio.RepositoryAccess
{
    [System.Serializable]
    public class EntryGeography
    {
        public byte[] GeoObject { get; set; }
        public string Text { get; set; }
    }
}
