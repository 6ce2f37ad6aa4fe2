using System;
using System.Collections.Concurrent;

namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// The ArcGIS (Esri) sign-in tokens users register for the map viewer, per repository and
    /// user, until they expire or the map settings' Esri credentials change.
    /// </summary>
    public static class EsriHelper
    {
        /// <summary>A user's ArcGIS sign-in: user name, OAuth token, and its expiry (epoch milliseconds).</summary>
        public class ArcGISToken
        {
            public string Username { get; set; }
            public string Token { get; set; }
            public long TokenExpiresRaw { get; set; }
        }

        private static readonly ConcurrentDictionary<string, ArcGISToken> s_tokens = new ConcurrentDictionary<string, ArcGISToken>();

        private static string KeyOf(WARepository repo)
        {
            return repo.Name + "|" + repo.SessionAdapter.UserIdentity;
        }

        /// <summary>Forgets every registered token (the Esri credentials or portal changed).</summary>
        public static void ClearCache()
        {
            s_tokens.Clear();
        }

        /// <summary>The user's registered token, or null when there is none or it has expired.</summary>
        public static ArcGISToken GetArcGISToken(WARepository repo)
        {
            ArcGISToken token;
            if (!s_tokens.TryGetValue(KeyOf(repo), out token))
                return null;
            if (token.TokenExpiresRaw <= DateTimeOffset.UtcNow.ToUnixTimeMilliseconds())
            {
                s_tokens.TryRemove(KeyOf(repo), out token);
                return null;
            }
            return token;
        }

        /// <summary>Registers the user's token; an expiry of 0 signs the user out (forgets the token).</summary>
        public static void ArcGISRegisterToken(WARepository repo, string username, string token, long tokenExpires)
        {
            if (tokenExpires == 0)
            {
                ArcGISToken removed;
                s_tokens.TryRemove(KeyOf(repo), out removed);
                return;
            }
            s_tokens[KeyOf(repo)] = new ArcGISToken { Username = username, Token = token, TokenExpiresRaw = tokenExpires };
        }
    }
}
