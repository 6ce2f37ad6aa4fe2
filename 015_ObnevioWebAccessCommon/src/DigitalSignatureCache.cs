/*
 * Resolves certificate names for document signatures and builds per-document tables of signer
 * names and counter-signature links, caching both. Certificate names are cached by thumbprint. On
 * a miss, the certificate is read from the signature itself, or else from a certificate store
 * opened on the signature's session; any failure becomes a localized "unknown" placeholder.
 * GetSignatureTargetCache holds its per-document tables under a lock. It reuses a table while the
 * document has not been modified since the table was built, and otherwise rebuilds it from the
 * given signatures. The per-document cache holds at most ten documents.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using Obnevio.RepositoryAccess;
using Obnevio.StorageCenter.Memory;
using Obnevio.WebAccess.Resources;
using Web.Util;

namespace Obnevio.WebAccess.Common
{
    public class DigitalSignatureCache
    {
        /// <summary>
        /// Uses the certificate carried on the signature when reading it succeeds and gives a
        /// non-null value. Otherwise it looks the certificate up by thumbprint in a store built
        /// from the signature's session. Exceptions from the store lookup are not caught here.
        /// </summary>
        private X509Certificate2 GetCertificate(DocumentSignatureInfo sig)
        {
            try
            {
                X509Certificate2 cert = sig.Certificate;
                if (cert != null)
                    return cert;
            }
            catch (Exception e)
            {
                Logger.LogInformationalException(e);
            }
            LfCertificateStore store = new LfCertificateStore(sig.Session);
            return store.GetCertificate(sig.SigningCertificateThumbprint).Certificate;
        }

        private class CertificateInfo
        {
            public string Subject { get; set; }
            public string SimpleName { get; set; }
        }

        /// <summary>
        /// Keyed by signing-certificate thumbprint and compared case-insensitively, so thumbprints
        /// that differ only in letter case share one entry. Failed lookups are stored too, so the
        /// placeholder stays for that thumbprint for the life of this object.
        /// </summary>
        private ConcurrentDictionary<string, CertificateInfo> m_subjectCache = new ConcurrentDictionary<string, CertificateInfo>(StringComparer.CurrentCultureIgnoreCase);

        private CertificateInfo GetCertificateInfo(DocumentSignatureInfo sig)
        {
            // Two threads that miss at the same time may both build an entry; the later indexer
            // assignment is the one kept.
            if (!m_subjectCache.TryGetValue(sig.SigningCertificateThumbprint, out CertificateInfo cert))
            {
                try
                {
                    X509Certificate2 certificate = this.GetCertificate(sig);
                    cert = new CertificateInfo()
                    {
                        Subject = certificate.Subject,
                        SimpleName = certificate.GetNameInfo(X509NameType.SimpleName, false)
                    };
                }
                catch (Exception e)
                {
                    Logger.LogInformationalException(e);
                    // On any failure, Subject and SimpleName both get the same localized UNKNOWN
                    // text.
                    string unknown = StringTable.GetString("UNKNOWN");
                    cert = new CertificateInfo()
                    {
                        Subject = unknown,
                        SimpleName = unknown
                    };
                }
                m_subjectCache[sig.SigningCertificateThumbprint] = cert;
            }
            return cert;
        }

        public string GetCertificateSubject(DocumentSignatureInfo sig)
        {
            return GetCertificateInfo(sig).Subject;
        }

        public string GetCertificateSimpleName(DocumentSignatureInfo sig)
        {
            return GetCertificateInfo(sig).SimpleName;
        }

        private readonly Object SignatureTargetCacheLock = new Object();
        private Dictionary<int, SignatureTargetCacheObj> SignatureTargetCache = new Dictionary<int, SignatureTargetCacheObj>();

        public SignatureTargetCacheObj GetSignatureTargetCache(DocumentInfo doc, IEnumerable<DocumentSignatureInfo> coll)
        {
            // Either argument being null throws before the lock is taken, with no parameter name
            // given.
            if (doc == null || coll == null)
                throw new ArgumentNullException();

            int docId = doc.Id;
            // The lookup, rebuild and store all happen inside this lock, because
            // SignatureTargetCache is a plain Dictionary shared by callers.
            using (new LockWrapper(SignatureTargetCacheLock))
            {
                // This is a hit only when the document's LastModifiedTime is not later than the
                // time stored with the cached table. On a hit the passed signature collection is
                // not read at all.
                if (SignatureTargetCache.TryGetValue(docId, out SignatureTargetCacheObj cacheObj) &&
                    doc.LastModifiedTime <= cacheObj.lastModifyTime)
                    return SignatureTargetCache[docId];
                Dictionary<int, string> signerTable = new Dictionary<int, string>();
                Dictionary<int, List<int>> counterSignerTable = new Dictionary<int, List<int>>();
                Dictionary<int, List<int>> counterSignerTableIntegers = new Dictionary<int, List<int>>();
                foreach (DocumentSignatureInfo sig in coll)
                {
                    int thisSignatureId = sig.Id;
                    // Goes through the thumbprint cache, so a signer appearing on many signatures
                    // costs one certificate fetch.
                    signerTable[thisSignatureId] = this.GetCertificateSimpleName(sig);

                    if (sig.IsCounterSignature)
                    {
                        // Only target signatures whose Image is null or empty are kept as
                        // counter-signature targets; targets carrying an image are left out.
                        IEnumerable<DocumentSignatureInfo> validTargets = sig.TargetSignatures.Where(s => s.Image == null || s.Image.Length == 0);
                        List<int> ids = new List<int>();
                        foreach (DocumentSignatureInfo target in validTargets)
                        {
                            if (!ids.Contains(target.Id))
                                ids.Add(target.Id);
                        }
                        // Sorts descending; for example, targets 3, 7, 5 become [7, 5, 3].
                        ids.Sort(delegate (int x, int y) {
                            return y.CompareTo(x); // newest signature will end up first in list
                        });
                        counterSignerTable[sig.Id] = ids;
                    }
                    else
                    {
                        // Plain signatures get an empty list, so every signature id in the
                        // collection is a key of counterSignerTable.
                        counterSignerTable[sig.Id] = new List<int>();
                    }
                };
                // Fills counterSignerTableIntegers with the reverse map from each target to its
                // countersigners. For example, 9→[4,2] and 8→[4] give 4→[9,8] and 2→[9].
                TransposeTable(counterSignerTable, counterSignerTableIntegers);
                SignatureTargetCacheObj signatureTargetCacheObj = new SignatureTargetCacheObj(docId, doc.LastModifiedTime, signerTable, counterSignerTable, counterSignerTableIntegers);
                //keep at most 10 items in the cache
                if (SignatureTargetCache.Count >= 10 && !SignatureTargetCache.ContainsKey(docId))
                {
                    // When ten documents are cached and this one is new, one existing key is
                    // dropped: the first key the dictionary's enumerator yields. A document
                    // already present is overwritten without eviction.
                    IEnumerator keyEnumerator = SignatureTargetCache.Keys.GetEnumerator();
                    keyEnumerator.MoveNext();
                    int key = (int)keyEnumerator.Current;
                    keyEnumerator.Reset();
                    SignatureTargetCache.Remove(key);
                }
                SignatureTargetCache[docId] = signatureTargetCacheObj;
                return signatureTargetCacheObj;
            }
        }

        /// <summary>
        /// Inverts a map of source id → target ids into target id → source ids, with each list
        /// sorted largest first. Targets that no source lists never appear in the output. outTable
        /// is cleared and refilled, and the same instance is returned.
        /// </summary>
        private static Dictionary<int, List<int>> TransposeTable(Dictionary<int, List<int>> inTable, Dictionary<int, List<int>> outTable)
        {
            // Builds into a separate table so outTable is only cleared once the inversion is
            // complete.
            Dictionary<int, List<int>> hash = new Dictionary<int, List<int>>();
            foreach (KeyValuePair<int, List<int>> pair in inTable)
            {
                int key = pair.Key;
                foreach (int i in pair.Value)
                {
                    if (!hash.ContainsKey(i))
                        hash[i] = new List<int>();
                    hash[i].Add(key);
                }
            }

            outTable.Clear();
            foreach (KeyValuePair<int, List<int>> pair in hash)
            {
                pair.Value.Sort(delegate (int x, int y) {
                    return y.CompareTo(x); // largest first
            });
                List<int> newVal = pair.Value;
                outTable[pair.Key] = newVal;
            }

            return outTable;
        }
    }
}
