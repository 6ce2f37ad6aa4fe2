// Stand-in for the repository's older COM API (LFSO91Lib): the LFClassificationLevel object with the members that 015 calls
namespace LFSO91Lib
{
    public partial class LFClassificationLevel
    {
        public string Name { get; set; }
        public int LevelNumber { get; set; }
    }
}
