/*
 * Caches session security tokens in memory, keyed by the string form of each session's context id,
 * and rebuilds a missing token from a SAML assertion fetched through the identity service. Get
 * serves hits directly and passes misses to GetSessionSecurityToken. That method asks
 * GetSecurityTokenFromIdentityProvider and then the SecurityTokenRetrieved handlers for the
 * assertion. It validates the assertion only once per key, even under concurrent misses, and
 * builds a reference-mode token. AddOrUpdate stores tokens and raises SecurityTokenAddedOrUpdated
 * with the assertion string when an entry is new or its context has changed. The endpoint-scoped
 * methods act only when the endpoint id matches the cookie path.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IdentityModel.Services;
using System.IdentityModel.Tokens;
using System.Security.Claims;
using System.Threading;
using System.Xml;

namespace Obnevio.IdentityModel
{
    public abstract class LFSessionSecurityTokenCache : SessionSecurityTokenCache
    {
        #region Private members

        /// <summary>
        /// Tracks at most one in-flight build per session key. Concurrent misses for the same key
        /// share a single Lazy. The entry is removed once that build finishes or fails, so a later
        /// miss starts afresh.
        /// </summary>
        private ConcurrentDictionary<string, Lazy<SessionSecurityToken>> m_PendingRequests =
            new ConcurrentDictionary<string, Lazy<SessionSecurityToken>>();

        /// <summary>
        /// Entries never expire here. They leave only through Remove, RemoveAll or a Get during
        /// WS-signout.
        /// </summary>
        private ConcurrentDictionary<string, LFSessionSecurityTokenCacheEntry> m_Cache = new ConcurrentDictionary<string, LFSessionSecurityTokenCacheEntry>();

        #endregion

        #region Public/protected properties

        public LFIdentityService IdentityService { get; set; }

        public event EventHandler<SecurityTokenRetrievedEventArgs> SecurityTokenRetrieved;
        public event EventHandler<SecurityTokenAddedOrUpdatedEventArgs> SecurityTokenAddedOrUpdated;
        #endregion

        #region Public/protected methods
        public abstract LFIdentityService GetIdentityService();

        public override void AddOrUpdate(SessionSecurityTokenCacheKey key, SessionSecurityToken value, DateTime expiryTime)
        {
            // The context id string is the session key. For reference-mode tokens built by
            // LFWSFederationAuthenticationModule or GetSessionSecurityToken, it equals the session
            // key claim value.
            string sessionKey = key.ContextId.ToString();
            bool raiseSecurityTokenAddedOrUpdatedEvent = false;
            bool bAddToCache = false;
            LFSessionSecurityTokenCacheEntry cacheEntry;
            // A new key is stored without taking the entry lock and always counts as a change, so
            // the event is raised.
            if (!m_Cache.TryGetValue(sessionKey, out cacheEntry))
            {
                cacheEntry = new LFSessionSecurityTokenCacheEntry();
                cacheEntry.Lock = new ReaderWriterLockSlim();
                cacheEntry.Token = value;
                m_Cache[sessionKey] = cacheEntry;
                bAddToCache = true;
                raiseSecurityTokenAddedOrUpdatedEvent = true;
            }

            if (!bAddToCache)
            {
                cacheEntry.Lock.EnterUpgradeableReadLock();
                try
                {
                    // An existing entry is replaced only when the new token's context string
                    // differs. An identical context leaves the token alone and raises no event.
                    if (cacheEntry.Token.Context != value.Context)
                    {
                        cacheEntry.Lock.EnterWriteLock();
                        try
                        {
                            if (cacheEntry.Token.Context != value.Context)
                            {
                                cacheEntry.Token = value;
                                raiseSecurityTokenAddedOrUpdatedEvent = true;
                            }
                        }
                        finally
                        {
                            cacheEntry.Lock.ExitWriteLock();
                        }
                    }
                }
                finally
                {
                    cacheEntry.Lock.ExitUpgradeableReadLock();
                }
            }
            // The event needs subscribers and a principal whose identity is a ClaimsIdentity.
            // expiryTime only fills the event args; it does not age the cache entry.
            if (raiseSecurityTokenAddedOrUpdatedEvent && SecurityTokenAddedOrUpdated != null)
            {
                SecurityTokenAddedOrUpdatedEventArgs args = new SecurityTokenAddedOrUpdatedEventArgs();
                args.Expiry = expiryTime;
                args.SessionKey = sessionKey;
                args.SessionToken = value;
                if (value.ClaimsPrincipal != null &&
                    value.ClaimsPrincipal.Identity is ClaimsIdentity refTokenTicketIdentity)
                {
                    // Failures while getting the assertion string or inside a handler are logged
                    // and swallowed, so this block never makes AddOrUpdate throw.
                    try
                    {
                        LFIdentityService identityService = GetIdentityService();
                        args.SecurityTokenString = identityService.GetSecurityTokenString(refTokenTicketIdentity);

                        // raise the SecurityTokenAddedOrUpdated event
                        SecurityTokenAddedOrUpdated?.Invoke(this, args);
                    }
                    catch (Exception exception)
                    {
                        EventLogger.LogError("LFSessionSecrutityTokenCache.AddOrUpdate", exception, LFIMLogEventLevel.Error);
                    }
                }
            }
        }

        public override SessionSecurityToken Get(SessionSecurityTokenCacheKey key)
        {
            string sessionKey = key.ContextId.ToString();
            LFSessionSecurityTokenCacheEntry cacheEntry;
            if (m_Cache.TryGetValue(sessionKey, out cacheEntry))
            {
                // Delete session token if it's a WS-Signout request
                if (Utils.IsWSignoutRequest())
                {
                    // On WS-signout the entry is dropped, but the cached token is still returned
                    // for this request.
                    m_Cache.TryRemove(sessionKey, out cacheEntry);
                }
                return cacheEntry.Token;
            }

            // On a WS-signout request, the rebuilt token is returned without being cached. Any
            // failure is logged and null is returned, just as for a plain miss.
            try
            {
                // Potential cache miss. We must create a new session token and refresh the cache.
                return GetSessionSecurityToken(sessionKey, !Utils.IsWSignoutRequest());
            }
            catch (Exception exception)
            {
                EventLogger.LogError("LFSessionSecurityTokenCache.Get", exception, LFIMLogEventLevel.Error);
                return null;
            }
        }

        public override IEnumerable<SessionSecurityToken> GetAll(string endpointId, UniqueId contextId)
        {
            List<SessionSecurityToken> tokens = new List<SessionSecurityToken>();
            // Only the cookie path, or / when there is no cookie handler, counts as this cache's
            // endpoint. Any other id gets an empty list. At most one token is returned, since each
            // context id maps to a single entry.
            if (endpointId != GetEndpointId())
            {
                return tokens;
            }
            LFSessionSecurityTokenCacheEntry entry;
            if (m_Cache.TryGetValue(contextId.ToString(), out entry))
            {
                tokens.Add(entry.Token);
            }
            return tokens;
        }

        /// <summary>
        /// Nothing is read from configuration.
        /// </summary>
        public override void LoadCustomConfiguration(XmlNodeList nodelist)
        {
        }

        public override void Remove(SessionSecurityTokenCacheKey key)
        {
            LFSessionSecurityTokenCacheEntry cacheEntry;
            string sessionKey = key.ContextId.ToString();
            m_Cache.TryRemove(sessionKey, out cacheEntry);
        }

        public override void RemoveAll(string endpointId)
        {
            if (endpointId != GetEndpointId())
            {
                return;
            }
            // Clears every session, not just those of one context.
            m_Cache.Clear();
        }

        public override void RemoveAll(string endpointId, UniqueId contextId)
        {
            if (endpointId != GetEndpointId())
            {
                return;
            }
            LFSessionSecurityTokenCacheEntry cacheEntry;
            m_Cache.TryRemove(contextId.ToString(), out cacheEntry);
        }

        /// <summary>
        /// Override point for finding the assertion; by default the identity service is asked by
        /// session key. SecurityTokenRetrieved handlers run afterwards and may replace
        /// SecurityTokenString or set Context.
        /// </summary>
        protected virtual void GetSecurityTokenFromIdentityProvider(SecurityTokenRetrievedEventArgs args)
        {
            LFIdentityService identityService = GetIdentityService();
            args.SecurityTokenString = identityService.GetSecurityTokenStringFromSessionKey(args.SessionKey);
        }

        private string GetEndpointId()
        {
            CookieHandler cookieHandler = FederatedAuthentication.FederationConfiguration.CookieHandler;
            if (cookieHandler != null)
            {
                return cookieHandler.Path;
            }
            return "/";
        }

        private SessionSecurityToken GetSessionSecurityToken(string sessionKey, bool insertIntoCache)
        {
            var args = new SecurityTokenRetrievedEventArgs();
            args.SessionKey = sessionKey;
            GetSecurityTokenFromIdentityProvider(args);
            SecurityTokenRetrieved?.Invoke(this, args);
            string assertion = args.SecurityTokenString;
            // Neither the provider nor any handler produced an assertion.
            if (assertion == null)
            {
                // cache miss
                return null;
            }

            // Under contention, GetOrAdd may run this factory more than once, but only the stored
            // Lazy is used. ExecutionAndPublication runs its body once. A thrown exception is
            // cached too, so every caller waiting on that build sees the same exception.
            var lazy = m_PendingRequests.GetOrAdd(
                sessionKey,
                _ =>
                {
                    return new Lazy<SessionSecurityToken>(() =>
                        {
                            var identityService = GetIdentityService();
                            ClaimsPrincipal principal;
                            try
                            {
                                // Get claims principal. This validates audience and subject confirmation.
                                principal = identityService.GetClaimsPrincipal(assertion);
                            }
                            catch (SecurityTokenExpiredException)
                            {
                                // When the service supports renewal, an expired assertion is
                                // renewed and validated once more. If the renewed assertion still
                                // fails validation, the exception propagates.
                                if (!identityService.SupportsRenew)
                                {
                                    throw;
                                }
                                assertion = identityService.GetRenewedSecurityTokenString(assertion);
                                principal = identityService.GetClaimsPrincipal(assertion);
                            }

                            // For persistence, the service override wins. Next comes the
                            // WS-Federation module's setting, and the value is true when neither
                            // exists.
                            bool isPersistent = true;
                            if (identityService.PersistentSessionOverride != null)
                            {
                                isPersistent = (bool)identityService.PersistentSessionOverride;
                            }
                            else if (FederatedAuthentication.WSFederationAuthenticationModule != null)
                            {
                                // Default to persist cookies after signin if wsFederation.PersistCookiesOnPassiveRedirects is set.
                                isPersistent = FederatedAuthentication.WSFederationAuthenticationModule.PersistentCookiesOnPassiveRedirects;
                            }

                            if (principal.Identity is ClaimsIdentity identity)
                            {
                                // We store the actual session key in case our session token is revoked.
                                identity.AddClaim(new Claim("http://obnevio.com/identity/claims/sessionkey", sessionKey));
                                // The bootstrap context holds the assertion, possibly renewed.
                                // GetSecurityTokenString later returns it for this identity.
                                identity.BootstrapContext = new BootstrapContext(assertion);
                            }

                            SecurityToken securityToken = identityService.GetSecurityToken(assertion);
                            // A ValidFrom left at DateTime.MinValue is replaced by five minutes
                            // before now: a token built at 12:00 UTC becomes valid from 11:55. The
                            // context is the handler-supplied Context if there is one, otherwise
                            // the assertion as first retrieved, never a renewed one. A null
                            // session key is passed.
                            var sessionToken = new SessionSecurityToken(principal, new UniqueId(sessionKey), args.Context ?? args.SecurityTokenString, GetEndpointId(), securityToken.ValidFrom == DateTime.MinValue ? DateTime.UtcNow.Subtract(new TimeSpan(0, 5, 0)) : securityToken.ValidFrom, securityToken.ValidTo, null)
                            {
                                IsPersistent = isPersistent,
                                IsReferenceMode = true,
                            };

                            // Rebuilds during signout skip this step, so the ending session is not
                            // cached again.
                            if (insertIntoCache)
                            {
                                var entry = new LFSessionSecurityTokenCacheEntry();
                                entry.Lock = new ReaderWriterLockSlim();
                                entry.Token = sessionToken;
                                m_Cache[sessionKey] = entry;
                            }

                            return sessionToken;
                        },
                        LazyThreadSafetyMode.ExecutionAndPublication);
                });

            try
            {
                // The pending entry is removed in finally, whether the build succeeded or threw. A
                // failed build is therefore attempted afresh on the next miss instead of being
                // rethrown from the cached Lazy.
                return lazy.Value;
            }
            finally
            {
                Lazy<SessionSecurityToken> unused;
                m_PendingRequests.TryRemove(sessionKey, out unused);
            }
        }
        #endregion
    }

    /// <summary>
    /// Pairs a cached token with the lock that AddOrUpdate takes when replacing it.
    /// </summary>
    internal class LFSessionSecurityTokenCacheEntry
    {
        internal SessionSecurityToken Token { get; set; }

        internal ReaderWriterLockSlim Lock { get; set; }
    }
    /// <summary>
    /// Filled in by GetSecurityTokenFromIdentityProvider and the SecurityTokenRetrieved handlers.
    /// If Context is set, it becomes the session token's context in place of the assertion string.
    /// </summary>
    public class SecurityTokenRetrievedEventArgs : EventArgs
    {
        public string Context { get; set; }
        public string SessionKey { get; set; }
        public string SecurityTokenString { get; set; }
    }

    /// <summary>
    /// Passed to SecurityTokenAddedOrUpdated handlers. SecurityTokenString holds the assertion the
    /// identity service returns for the token's identity.
    /// </summary>
    public class SecurityTokenAddedOrUpdatedEventArgs : EventArgs
    {
        public DateTime Expiry { get; set; }
        public string SessionKey { get; set; }
        public SessionSecurityToken SessionToken { get; set; }
        public string SecurityTokenString { get; set; }
    }
}
