// Stand-in for the BPM server client SDK: the result of transforming a case view.
namespace Obnevio.BPM.CaseManagement
{
    public class TransformedViewInfo
    {
        public class TransformedViewProps
        {
            public string Result { get; set; }
        }

        public TransformedViewProps Props { get; set; }
    }
}
