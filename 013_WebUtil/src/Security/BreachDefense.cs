using System.Security.Cryptography;

namespace Web.Util.Security
{
    /// <summary>
    /// Defense against attacks that read secrets from the size of compressed responses (BREACH):
    /// a JSON text gets white space of random length at its end, so the size of the compressed
    /// answer no longer tells how well a guess matched.
    /// </summary>
    public static class BreachDefense
    {
        private const int MaxPadding = 32;

        public static string ProtectJson(string json)
        {
            byte[] random = new byte[1];
            using (RandomNumberGenerator rng = RandomNumberGenerator.Create())
            {
                rng.GetBytes(random);
            }
            return json + new string(' ', random[0] % (MaxPadding + 1));
        }
    }
}
