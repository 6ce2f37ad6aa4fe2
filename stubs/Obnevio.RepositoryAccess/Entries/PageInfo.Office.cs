// Stand-in for the repository client SDK: the page members the Office add-in service calls when it imports page text.
using System;

namespace Obnevio.RepositoryAccess
{
    public partial class PageInfo
    {
        /// <summary>Page writes check the document's lock when they are made; there is no lock to carry.</summary>
        public void ImbueLock(string lockToken)
        {
        }

        public void WriteTextPagePart(string text)
        {
            WriteTextData(text);
        }

        /// <summary>Page parts are stored as they are written.</summary>
        public void Save()
        {
        }

        public WordLocationsWriter WriteLocationsPagePart(int length)
        {
            throw new NotSupportedException("Word locations are not kept by the repository store stand-in.");
        }
    }
}
