// Stand-in for the repository's older COM API (LFSO91Lib): the LFBusinessProcess object with the members that 015 calls
namespace LFSO91Lib
{
    public partial class LFBusinessProcess
    {
        public object Flags { get; set; }
        public object SecurityPolicy { get; set; }
        public object StartInstructions { get; set; }
        public int ID { get; set; }
        public string Name { get; set; }
    }
}
