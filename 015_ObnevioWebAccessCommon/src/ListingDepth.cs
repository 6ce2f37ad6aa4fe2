namespace Obnevio.WebAccess.Common
{
    /// <summary>What a printed listing of an entry covers.</summary>
    public enum ListingDepth
    {
        /// <summary>The folder's children.</summary>
        Child,
        /// <summary>The folder's children and everything below them.</summary>
        ChildAndDescendants,
        /// <summary>The entry itself.</summary>
        Lineage,
        /// <summary>The entry itself and, for a folder, everything below it.</summary>
        LineageAndDescendants,
    }
}
