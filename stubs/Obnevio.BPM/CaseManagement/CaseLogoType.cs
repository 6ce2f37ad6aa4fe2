// Stand-in for the BPM server client SDK: the shapes of a case logo.
namespace Obnevio.BPM.CaseManagement
{
    public enum CaseLogoType
    {
        Round,
        Square
    }
}
