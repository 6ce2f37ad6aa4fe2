// Stand-in for the product usage reporting client: usage reporting is a service not here, so the program stays off and events are not recorded.
namespace Obnevio.ProductEnrichmentProgram.ClientLibrary
{
    public class PEP
    {
        public enum ApplicationCode
        {
            WebAccess
        }

        public static PEP Current { get; private set; }

        public static void Initialize(PEPParameters parameters)
        {
            Current = new PEP();
        }

        /// <summary>Takes part or not as the machine's settings say; with no reporting service, it stays off.</summary>
        public void ControlFromRegistry()
        {
        }

        /// <summary>Records an event while the program is on; it is never on here.</summary>
        public void LogEvent(string name, int value, bool flag, string data)
        {
        }
    }
}
