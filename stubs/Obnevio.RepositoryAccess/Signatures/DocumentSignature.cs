// Stand-in for the repository client SDK: signing manifests of a document, which the store does not keep.
using System;
using System.Collections.Generic;

namespace Obnevio.RepositoryAccess
{
    public static class DocumentSignature
    {
        public static byte[] GetManifest(int entryId, int version, IEnumerable<DocumentSignatureInfo> targets, ISession session)
        {
            throw new NotSupportedException("Signing manifests are not kept by the repository store stand-in.");
        }

        public static byte[] GetManifest(int entryId, IEnumerable<DocumentSignatureInfo> targets, ISession session)
        {
            throw new NotSupportedException("Signing manifests are not kept by the repository store stand-in.");
        }
    }
}
