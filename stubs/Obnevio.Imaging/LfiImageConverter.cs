// Stand-in for the imaging library's image converter: its settings (append to the output, JPEG quality).
namespace Obnevio.Imaging
{
    public class LfiImageConverter
    {
        public bool Append { get; set; }
        public int Quality { get; set; }
    }
}
