// Stand-in for the repository client SDK: the manifest a signature of a document signs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace Obnevio.RepositoryAccess
{
    public static class DocumentSignature
    {
        /// <summary>The manifest of the document as it is now, with the signatures to countersign (null: none).</summary>
        public static byte[] GetManifest(int entryId, IEnumerable<DocumentSignatureInfo> targets, ISession session)
        {
            return ((DocumentInfo)Entry.GetEntryInfo(entryId, session)).GetManifest(targets);
        }

        /// <summary>The manifest of a version of the document, with the signatures to countersign (null: none).</summary>
        public static byte[] GetManifest(int entryId, int version, IEnumerable<DocumentSignatureInfo> targets, ISession session)
        {
            return ((DocumentInfo)Entry.GetEntryInfo(entryId, session)).GetVersionHistory().GetVersion(version).GetManifest(targets);
        }

        /// <summary>
        /// The text that is signed: the entry, a digest of each page's image and text, the
        /// electronic file's type and digest, and the value of each signature countersigned, as
        /// UTF-8.
        /// </summary>
        internal static byte[] Manifest(int entryId, IEnumerable<PageInfo> pages, string edocMimeType, byte[] edoc, IEnumerable<DocumentSignatureInfo> targets)
        {
            var text = new StringBuilder();
            text.Append("entry ").Append(entryId).Append('\n');
            using (SHA256 sha = SHA256.Create())
            {
                foreach (PageInfo page in pages)
                {
                    byte[] image;
                    using (var s = new MemoryStream())
                    {
                        page.ReadPagePart(PagePart.Normal).CopyTo(s);
                        image = s.ToArray();
                    }
                    text.Append("page ").Append(page.PageNumber).Append(' ').Append(Hex(sha.ComputeHash(image)))
                        .Append(' ').Append(Hex(sha.ComputeHash(Encoding.UTF8.GetBytes(page.ReadTextData() ?? "")))).Append('\n');
                }
                if (edoc != null)
                {
                    text.Append("edoc ").Append(edocMimeType).Append(' ').Append(Hex(sha.ComputeHash(edoc))).Append('\n');
                }
            }
            foreach (DocumentSignatureInfo target in (targets ?? Enumerable.Empty<DocumentSignatureInfo>()).OrderBy(t => t.Id))
            {
                text.Append("signature ").Append(target.Id).Append(' ').Append(Convert.ToBase64String(target.Value ?? new byte[0])).Append('\n');
            }
            return Encoding.UTF8.GetBytes(text.ToString());
        }

        private static string Hex(byte[] digest)
        {
            return BitConverter.ToString(digest).Replace("-", "").ToLowerInvariant();
        }
    }
}
