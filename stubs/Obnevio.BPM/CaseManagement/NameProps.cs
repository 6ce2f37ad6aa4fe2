// Stand-in for the BPM server client SDK: the name of a case view transition.
namespace Obnevio.BPM.CaseManagement
{
    public class NameProps
    {
        public string Name { get; set; }
    }
}
