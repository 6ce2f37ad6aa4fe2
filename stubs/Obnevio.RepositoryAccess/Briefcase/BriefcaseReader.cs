// Stand-in for the repository client SDK: reads a briefcase as BriefcaseExporter writes it (a zip), its hash and its signatures (kept in it as signatures/<n>.json).
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json;

namespace Obnevio.RepositoryAccess
{
    public class BriefcaseReader : IDisposable
    {
        private const string SignatureFolder = "signatures/";
        private string m_path;

        /// <summary>Opens the briefcase at the path; a file that is no briefcase (no briefcase.json in a zip) is refused.</summary>
        public void Open(string path)
        {
            try
            {
                using (ZipArchive zip = ZipFile.OpenRead(path))
                {
                    if (zip.GetEntry("briefcase.json") == null)
                        throw new InvalidDataException("The file is not a briefcase.");
                }
            }
            catch (InvalidDataException ex)
            {
                throw new InvalidDataException("The file is not a briefcase.", ex);
            }
            m_path = path;
        }

        /// <summary>The SHA-256 of the briefcase's content: each entry but the signatures, in name order, its name and its bytes.</summary>
        public byte[] CalculatedHash
        {
            get
            {
                using (ZipArchive zip = ZipFile.OpenRead(Path))
                using (SHA256 sha = SHA256.Create())
                using (var all = new CryptoStream(Stream.Null, sha, CryptoStreamMode.Write))
                {
                    foreach (ZipArchiveEntry entry in zip.Entries.Where(e => !e.FullName.StartsWith(SignatureFolder)).OrderBy(e => e.FullName, StringComparer.Ordinal))
                    {
                        byte[] name = Encoding.UTF8.GetBytes(entry.FullName + "\0");
                        all.Write(name, 0, name.Length);
                        using (Stream content = entry.Open())
                            content.CopyTo(all);
                    }
                    all.FlushFinalBlock();
                    return sha.Hash;
                }
            }
        }

        /// <summary>The signatures added to the briefcase, in the order they were added.</summary>
        public BriefcaseSignature[] Signatures
        {
            get
            {
                byte[] hash = CalculatedHash;
                using (ZipArchive zip = ZipFile.OpenRead(Path))
                {
                    return zip.Entries.Where(e => e.FullName.StartsWith(SignatureFolder)).OrderBy(e => int.Parse(System.IO.Path.GetFileNameWithoutExtension(e.Name)))
                        .Select(e =>
                        {
                            using (var reader = new StreamReader(e.Open()))
                            {
                                BriefcaseSignature signature = JsonConvert.DeserializeObject<BriefcaseSignature>(reader.ReadToEnd());
                                signature.BriefcaseHash = hash;
                                return signature;
                            }
                        }).ToArray();
                }
            }
        }

        /// <summary>Adds the signature (its value, comments and image) to the briefcase, stamped with the time now.</summary>
        public void AddRawSignature(BriefcaseSignature signature)
        {
            signature.Timestamp = DateTime.Now;
            signature.BriefcaseHash = CalculatedHash;
            using (ZipArchive zip = ZipFile.Open(Path, ZipArchiveMode.Update))
            {
                int number = zip.Entries.Count(e => e.FullName.StartsWith(SignatureFolder)) + 1;
                var kept = new Dictionary<string, object>
                {
                    { "Value", signature.Value }, { "Comments", signature.Comments }, { "Image", signature.Image },
                    { "ImageMimeType", signature.ImageMimeType }, { "Timestamp", signature.Timestamp },
                };
                using (var writer = new StreamWriter(zip.CreateEntry(SignatureFolder + number + ".json").Open()))
                    writer.Write(JsonConvert.SerializeObject(kept));
            }
        }

        /// <summary>True when the briefcase has signatures and each of them holds (BriefcaseSignature.Verify) with the flags.</summary>
        public bool Verify(SignatureVerificationFlags flags)
        {
            BriefcaseSignature[] signatures = Signatures;
            return signatures.Length > 0 && signatures.All(s => s.Verify(flags) == VerificationStatus.Success);
        }

        public void Dispose()
        {
            m_path = null;
        }

        private string Path
        {
            get
            {
                if (m_path == null)
                    throw new InvalidOperationException("No briefcase is open.");
                return m_path;
            }
        }
    }
}
