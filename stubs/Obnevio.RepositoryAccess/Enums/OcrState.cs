// Stand-in for the repository client SDK: how far page recognition has gone on a document.
namespace Obnevio.RepositoryAccess
{
    public enum OcrState
    {
        NotApplicable = 0,
        NOT_APPLICABLE = NotApplicable,
        NoPages = 1,
        NONE = NoPages,
        SomePages = 2,
        SOME = SomePages,
        AllPages = 3,
        ALL = AllPages,
    }
}
