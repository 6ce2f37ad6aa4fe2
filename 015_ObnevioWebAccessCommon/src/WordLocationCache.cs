namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// Locations of words on page images, for highlighting search hits.
    /// </summary>
    public class WordLocationCache
    {
    }
}
