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
        /// <summary>Read for its information only (pages, sizes), not kept open.</summary>
        Info = ReadOnly,
    }
}
