/*
 * Builds per-document signature summaries, keeps a bounded signature-image cache, and resolves
 * substitution tokens when no entry is involved. SignatureGridItem verifies each signature of a
 * document, retrying with the repository's certificate store when the first check cannot finish,
 * and counts the results. SignatureImageCache pairs a dictionary with an ordered ID list so that
 * the oldest image is dropped once 50 are held. Its methods take no lock themselves;
 * SignatureImageLock is exposed for callers to share. EntryIndependentTokenSubstitutionContext
 * answers field and system-property lookups from supplied values, the clock, the session or
 * repository options.
 */
using Obnevio.RepositoryAccess;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// One row per document: its name, parent path and extension, plus signature counts and the
    /// time they were computed; rows sort by DocumentName.
    /// </summary>
    public class SignatureGridItem : IComparable
    {
        public int ID;
        public string DocumentName;
        public string DocumentPath;
        public string Extension;
        /// <summary>
        /// Together with InvalidSignatureCount this is -1 when validation was skipped, so a row
        /// that was not checked differs from one with zero signatures (0 and 0).
        /// </summary>
        public int ValidSignatureCount;
        public int InvalidSignatureCount;
        public DateTime ValidationTime;
        
        /// <summary>
        /// When validating, both counts start at the int default of 0 and each signature adds to
        /// one of them, so a document with no signatures ends at 0 and 0.
        /// </summary>
        public SignatureGridItem(DocumentInfo doc, bool validateSignatures)
        {
            if (!validateSignatures)
            {
                // the 'not validated' state is defined by these special values being different that others
                ValidSignatureCount = -1;
                InvalidSignatureCount = -1;
            }
            else
            {
                DocumentSignatureInfoCollection sigInfoCol = doc.GetSignatures();
                LfCertificateStore store = new LfCertificateStore(doc.Session);
                foreach (DocumentSignatureInfo sig in sigInfoCol)
                {
                    // A signature passes only if both its certificate chain and its signature
                    // value verify.
                    SignatureVerificationFlags flags = SignatureVerificationFlags.VerifyCertificateChain | SignatureVerificationFlags.VerifySignature;
                    SignatureVerificationOptions options = new SignatureVerificationOptions();
                    options.VerificationFlags = flags;
                    // Starting at None means an exception thrown by Verify leaves None, which the
                    // check below treats like a missing root and retries.
                    VerificationStatus result = VerificationStatus.None;
                    try
                    {
                        result = sig.Verify(options);
                    }
                    catch (Exception e)
                    {
                        Logger.LogInformationalException(e);
                    }
                    // The retry adds every certificate from the repository's store as extra
                    // certificates, so chains whose root is known only to the repository can still
                    // be built.
                    if (result == VerificationStatus.SignCertRootNotFound || result == VerificationStatus.None)
                    {
                        foreach (LfX509Certificate cert in store.GetAllCertificates())
                        {
                            options.ExtraStore.Add(cert.Certificate);
                        }

                        try
                        {
                            result = sig.Verify(options);
                        }
                        catch (Exception e)
                        {
                            Logger.LogInformationalException(e);
                        }
                    }

                    // Any other outcome, including None left after both attempts throw, counts as
                    // invalid.
                    if (result == VerificationStatus.Success)
                    {
                        ValidSignatureCount += 1;
                    }
                    else
                    {
                        InvalidSignatureCount += 1;
                    }
                }
            }

            ID = doc.Id;
            DocumentName = doc.Name;
            SetDocumentPath(doc);
            // Non-electronic documents get an empty extension.
            Extension = doc.IsElectronicDocument ? doc.Extension : "";

            ValidationTime = DateTime.Now;
        }
        
        /// <summary>
        /// Uses a signature count and extension from the caller; a count of 0 skips verification
        /// and reports 0 and 0 even when validation was requested.
        /// </summary>
        public SignatureGridItem(DocumentInfo doc, string extension, int signatureCount, bool validateSignatures)
        {
            if(signatureCount == 0)
            {
                ValidSignatureCount = 0;
                InvalidSignatureCount = 0;
            }
            else if (!validateSignatures)
            {
                // the 'not validated' state is defined by these special values being different that others
                ValidSignatureCount = -1;
                InvalidSignatureCount = -1;
            }
            else
            {
                // Set explicitly here, although the int default would also be 0.
                ValidSignatureCount = 0;
                InvalidSignatureCount = 0;
                DocumentSignatureInfoCollection sigInfoCol = doc.GetSignatures();
                LfCertificateStore store = new LfCertificateStore(doc.Session);
                foreach (DocumentSignatureInfo sig in sigInfoCol)
                {
                    SignatureVerificationFlags flags = SignatureVerificationFlags.VerifyCertificateChain | SignatureVerificationFlags.VerifySignature;
                    SignatureVerificationOptions options = new SignatureVerificationOptions();
                    options.VerificationFlags = flags;
                    VerificationStatus result = VerificationStatus.None;
                    try
                    {
                        result = sig.Verify(options);
                    }
                    catch (Exception e)
                    {
                        Logger.LogInformationalException(e);
                    }
                    if (result == VerificationStatus.SignCertRootNotFound || result == VerificationStatus.None)
                    {
                        foreach (LfX509Certificate cert in store.GetAllCertificates())
                        {
                            options.ExtraStore.Add(cert.Certificate);
                        }

                        try
                        {
                            result = sig.Verify(options);
                        }
                        catch (Exception e)
                        {
                            Logger.LogInformationalException(e);
                        }
                    }

                    if (result == VerificationStatus.Success)
                    {
                        ValidSignatureCount += 1;
                    }
                    else
                    {
                        InvalidSignatureCount += 1;
                    }
                }
            }
            
            ID = doc.Id;
            DocumentName = doc.Name;
            SetDocumentPath(doc);
            // Taken as given, with no electronic-document check as in the other constructor.
            Extension = extension;

            ValidationTime = DateTime.Now;
        }

        /// <summary>
        /// Keeps everything before the last backslash: "\Folder\Doc" gives index 7 and "\Folder";
        /// "\Doc" gives index 0 and "\". A path with no backslash leaves DocumentPath unset (null).
        /// </summary>
        private void SetDocumentPath(DocumentInfo doc)
        {
            string path = doc.Path;
            //Strip off the last key off entry path.
            int index = path.LastIndexOf("\\");
            if (index != -1)
            {
                if (index == 0)
                {
                    //When the entry's parent is the root folder, we'll set the path to "\" here.
                    this.DocumentPath = "\\";
                }
                else
                {
                    this.DocumentPath = path.Substring(0, index);
                }
            }
        }

        /// <summary>
        /// Casts without a type check, so a non-SignatureGridItem argument throws
        /// InvalidCastException; string.Compare is culture-sensitive and places a null name before
        /// any other.
        /// </summary>
        public int CompareTo(object obj)
        {
            SignatureGridItem that = (SignatureGridItem)obj;
            return string.Compare(this.DocumentName, that.DocumentName);
        }
    }

    /// <summary>
    /// Holds per-document tables together with the modify time they were built for; the constructor
    /// stores the dictionary references it is given.
    /// </summary>
    public class SignatureTargetCacheObj
    {
        public int docID;
        public DateTime lastModifyTime;
        public Dictionary<int, string> idSubject_Table;
        public Dictionary<int, List<int>> countersigned_Table;
        public Dictionary<int, List<int>> whosigned_Table;

        public SignatureTargetCacheObj(int _docID, DateTime _lastModifyTime, Dictionary<int, string> _idSubject_Table,
                                       Dictionary<int, List<int>> _countersigned_Table, Dictionary<int, List<int>> _whosigned_Table)
        {
            docID = _docID;
            lastModifyTime = _lastModifyTime;
            idSubject_Table = _idSubject_Table;
            countersigned_Table = _countersigned_Table;
            whosigned_Table = _whosigned_Table;
        }
    }

    //This class is used for cache the digital signature images.
    public class SignatureImageCache
    {
        /// <summary>
        /// The cache methods do not acquire this lock; callers sharing one cache across threads
        /// must hold it around each call.
        /// </summary>
        public readonly Object SignatureImageLock = new object();
        private Dictionary<int, byte[]> m_signatureImageDict = new Dictionary<int, byte[]>();
        /// <summary>
        /// Order of use, oldest first; it always holds the same IDs as m_signatureImageDict and is
        /// what decides eviction.
        /// </summary>
        private List<int> m_signatureImageIDs = new List<int>();

        public bool HasCachedSignatureImage(int sigID)
        {
            return m_signatureImageDict.ContainsKey(sigID);
        }

        public byte[] GetCachedSignatureImage(int sigID)
        {
            byte[] imageBytes = null;
            m_signatureImageDict.TryGetValue(sigID, out imageBytes);

            return imageBytes;
        }

        public bool AddCachedSignatureImage(int sigID, byte[] data)
        {
            // Removing an existing ID first makes a re-add move it to the end of the list instead
            // of appearing twice.
            if (m_signatureImageIDs.Contains(sigID))
            {
                m_signatureImageIDs.Remove(sigID);
            }

            // With 50 IDs held, adding a new one evicts the ID at index 0 from both collections,
            // so at most 50 stay. Re-adding a held ID at 50 drops the count to 49 first, so
            // nothing is evicted.
            if (m_signatureImageIDs.Count >= 50)
            {
                try
                {
                    int removedSigID = m_signatureImageIDs[0];
                    m_signatureImageIDs.RemoveAt(0);
                    m_signatureImageDict.Remove(removedSigID);
                }
                catch (Exception ex)
                {
                    Logger.LogInformationalException(ex);
                }
            }

            // The indexer overwrites any earlier image for the same ID instead of throwing.
            m_signatureImageDict[sigID] = data;
            m_signatureImageIDs.Add(sigID);
            // Every path returns true; an eviction failure is only logged.
            return true;
        }
    }

    /// <summary>
    /// Used to resolve tokens in entry-independent situations.  Does not support resolution of entry-sensitive
    /// tokens or features
    /// </summary>
    public class EntryIndependentTokenSubstitutionContext : ITokenSubstitutionContext
    {
        private WARepository repo;
        private FieldValueCollection fieldValues;

        public EntryIndependentTokenSubstitutionContext(WARepository repo)
        {
            this.repo = repo;
        }

        public EntryIndependentTokenSubstitutionContext(WARepository repo, FieldValueCollection fvc) : this(repo)
        {
            this.fieldValues = fvc;
        }

        /// <summary>
        /// objectType is ignored; a field that is absent, or any lookup when no values were
        /// supplied, yields a FieldValue holding an empty string.
        /// </summary>
        public FieldValue GetFieldValue(string objectType, string fieldName)
        {
            object val;
            if (this.fieldValues != null && this.fieldValues.TryGetValue(fieldName, out val))
            {
                return new FieldValue() { Data = val };
            }
            return new FieldValue() { Data = string.Empty };
        }

        public object GetSystemProperty(SystemProperty systemProperty)
        {
            switch (systemProperty)
            {
                // Without an entry, created and modified dates are just the current UTC time.
                case SystemProperty.DateCreatedUTC:
                    return DateTime.UtcNow;
                case SystemProperty.DateModifiedUTC:
                    return DateTime.UtcNow;

                // Entry-specific system properties will not be able to supply value
                case SystemProperty.EntryID:
                case SystemProperty.EntryName:
                case SystemProperty.PageCount:
                case SystemProperty.Path:
                case SystemProperty.ParentPath:
                case SystemProperty.SizeBytes:
                case SystemProperty.Volume:
                    throw new ArgumentException("Entry-specific property asked about in entry-independent context.", "systemProperty");

                case SystemProperty.GlobalCounter:
                    // Read from the repository options on each request, not cached here.
                    return new RepositoryOptions(this.repo.Session).CounterTokenValue;
                case SystemProperty.TimeUTC__HH_mm_ss:
                    {
                        DateTime dt = DateTime.UtcNow;
                        // Built from the current UTC hour, minute and second, with no date part.
                        return new RepositoryAccess.Common.TimeOfDay(dt.Hour, dt.Minute, dt.Second);
                    }
                case SystemProperty.CurrentUserName:
                    return repo.SessionAdapter.UserName;
                case SystemProperty.CurrentUserID:
                    return repo.SessionAdapter.UserIdentity.Value;
                default:
                    throw new ArgumentException("Unrecognized system property", "systemProperty");
            }
        }
    }
}
