// Stand-in for the workflow client SDK: the kinds of entry a starting rule accepts.
using System;

namespace Obnevio.Workflow.BusinessProcess.Filters
{
    [Flags]
    public enum EntryTypeChoices
    {
        Document = 1,
        Folder = 2,
        DocumentShortcut = 4,
        FolderShortcut = 8
    }
}
