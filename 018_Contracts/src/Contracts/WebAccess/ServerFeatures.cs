using System.Linq;
using Obnevio.RepositoryAccess;

namespace Contracts.WebAccess
{
    /// <summary>
    /// The optional features of the repository server that the browser-side code asks about (e.g.
    /// "Watermark"), as the sign-in answer carries them.
    /// </summary>
    public class ServerFeatures
    {
        public ServerFeatures(Server server)
        {
            Features = server.Features.ToArray();
        }

        public string[] Features { get; set; }
    }
}
