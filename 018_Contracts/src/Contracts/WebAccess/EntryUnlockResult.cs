/*
 * Per-entry unlock outcome; errorMessage starts as an empty string, not null.
 */
using System;
using Obnevio.RepositoryAccess;

namespace Contracts.WebAccess
{
    public class EntryUnlockResult
    {
        public int entryId;
        public bool success;
        public String errorMessage = "";
    }
}
