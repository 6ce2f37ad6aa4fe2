namespace Obnevio.WebAccess.Common.Util
{
    /// <summary>
    /// How OpenEntries opens an entry: read it afresh (Default), reuse the copy opened before in
    /// this session (UseCached), or read it afresh for reading only (ReadOnly).
    /// </summary>
    public enum OpenOption
    {
        Default,
        UseCached,
        ReadOnly,
        /// <summary>Read afresh, replacing the copy opened before.</summary>
        DiscardCached = Default,
        Refresh = Default,
        /// <summary>Read afresh, to be changed.</summary>
        ReadWrite = Default,
        /// <summary>Read afresh, to show its metadata.</summary>
        Metadata = ReadOnly,
        /// <summary>Read for its information only (pages, sizes), not kept open.</summary>
        Info = ReadOnly,
        /// <summary>Read afresh, as Default.</summary>
        Normal = Default,
        /// <summary>Read afresh with all its information.</summary>
        All = Default,
        /// <summary>Read afresh, not kept for later calls.</summary>
        DO_NOT_CACHE = Default,
        CurrentVersion = Default,
        /// <summary>Read afresh, as it is now.</summary>
        Current = Default,
        /// <summary>Read afresh, hidden entries too.</summary>
        OpenHiddenEntry = Default,
        /// <summary>Read afresh, its information to be changed and saved.</summary>
        OpenEntryInfo = Default,
    }
}
