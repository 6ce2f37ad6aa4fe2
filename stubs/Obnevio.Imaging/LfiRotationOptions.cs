// Stand-in for the imaging library's rotation options.
namespace Obnevio.Imaging
{
    public enum LfiRotationOptions
    {
        DefaultForeground
    }
}
