// Stand-in for the repository client SDK: whether sticky notes keep the history of their texts (setting "SaveStickyNoteHistory").
namespace Obnevio.RepositoryAccess
{
    public partial interface IRepositoryOptions
    {
        bool SaveStickyNoteHistory { get; }
    }
}
