// Stand-in for the repository client SDK: where a search hit was found in an entry.
namespace Obnevio.RepositoryAccess
{
    public enum HitType
    {
        TextHit = 0,
        FieldHit = 1,
        EntryNameHit = 2,
        EdocHit = 3,
        AnnotationHit = 4,
        AudioHit = 5,
    }
}
