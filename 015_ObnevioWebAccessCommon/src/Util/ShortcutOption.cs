namespace Obnevio.WebAccess.Common.Util
{
    /// <summary>
    /// What OpenEntries gives for a shortcut: the entry it points to (FollowShortcut), the
    /// shortcut itself (ReturnShortcut), or whichever was asked for (AllowShortcut).
    /// </summary>
    public enum ShortcutOption
    {
        FollowShortcut,
        ReturnShortcut,
        AllowShortcut,
        /// <summary>The shortcut itself, not followed.</summary>
        None = ReturnShortcut,
        Follow = FollowShortcut,
        /// <summary>The shortcut itself, not the entry it points to.</summary>
        OpenShortcut = ReturnShortcut,
        DoNotOpenShortcut = ReturnShortcut,
        Link = ReturnShortcut,
        /// <summary>The entry a shortcut points to; a missing one throws.</summary>
        OpenLinkToOriginalEntryOrThrowIfMissing = FollowShortcut,
        /// <summary>The entry asked for itself.</summary>
        CurrentEntry = ReturnShortcut,
        DO_NOT_RESOLVE = ReturnShortcut,
        Dereferenced = FollowShortcut,
        Resolve = FollowShortcut,
        /// <summary>The entry as asked for, shortcut or not.</summary>
        NoPreference = AllowShortcut,
    }
}
