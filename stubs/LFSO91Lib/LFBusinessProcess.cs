// Stand-in for the repository's older COM API (LFSO91Lib): the LFBusinessProcess object with the members that 015 calls
namespace LFSO91Lib
{
    public partial class LFBusinessProcess
    {
        public int Flags { get; set; }
        public string SecurityPolicy { get; set; }
        public string StartInstructions { get; set; }
        public int ID { get; set; }
        public string Name { get; set; }
    }
}
