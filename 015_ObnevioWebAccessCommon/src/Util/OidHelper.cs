/*
 * Maps an object identifier string taken from a signature to the algorithm name used elsewhere,
 * such as "RSA-SHA256".
 */
namespace Obnevio.WebAccess.Common.Util
{
    public static class OidHelper
    {
        public static string ToSigningAlgorithmString(string oid)
        {
            // Matching is exact and case-sensitive on the whole dotted string; several identifiers
            // share each returned name.
            switch (oid)
            {
                case "1.3.14.3.2.27":
                case "1.2.840.10040.4.3":
                case "1.3.14.3.2.13":
                    return "DSA-SHA1";
                case "1.2.840.10045.4.1":
                case "1.3.14.3.2.26":
                case "1.2.840.113549.1.1.5":
                case "1.3.14.3.2.29":
                    return "RSA-SHA1";
                case "1.2.840.10045.4.3.2":
                case "2.16.840.1.101.3.4.2.1":
                case "1.2.840.113549.1.1.11":
                    return "RSA-SHA256";
                // This group returns "RSA-SHA384" and the next returns "RSA-SHA512".
                case "1.2.840.10045.4.3.3":
                case "2.16.840.1.101.3.4.2.2":
                case "1.2.840.113549.1.1.12":
                    return "RSA-SHA384";
                case "1.2.840.10045.4.3.4":
                case "2.16.840.1.101.3.4.2.3":
                case "1.2.840.113549.1.1.13":
                    return "RSA-SHA512";
                // Any identifier not listed, including null, falls back to "RSA-SHA1", so the
                // method never returns null.
                default:
                    {
                        return "RSA-SHA1";
                    }
            }
        }
    }
}
