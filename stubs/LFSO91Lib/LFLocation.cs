// Stand-in for the repository's older COM API (LFSO91Lib): the LFLocation object with the members that 015 calls
namespace LFSO91Lib
{
    public partial class LFLocation
    {
        public string Name { get; set; }
        public string Description { get; set; }
        public string Address { get; set; }
        public string Contact1 { get; set; }
        public string Phone1 { get; set; }
        public string Email1 { get; set; }
        public string Contact2 { get; set; }
        public string Phone2 { get; set; }
        public string Email2 { get; set; }
        public string Fax { get; set; }
    }
}
