// Stand-in for the BPM server client SDK: an input of a case plan execution.
namespace Obnevio.BPM.CaseManagement
{
    public class InputProperty
    {
    }
}
