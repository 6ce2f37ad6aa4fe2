// Stand-in for the repository client SDK: one kept version of a document.
using System;

namespace Obnevio.RepositoryAccess
{
    public interface IDocumentVersion : IDocumentContents
    {
        int Version { get; }
        DateTime CreationTime { get; }
        string Comment { get; }
        byte[] GetManifest();
        void Delete(string comment);
        void Save();
    }
}
