using System;
using System.Collections.Generic;

namespace Contracts.WebAccess
{
    /// <summary>
    /// Outcome of an undo or redo: the message comes back by reference, so it is a field, and
    /// folders holds the folders the client should refresh.
    /// </summary>
    [Serializable]
    public class UndoResult
    {
        public bool success;
        public string message;
        public List<int> folders;
        public bool isClipboardEmpty;
    }
}
