namespace Obnevio.WebAccess.Common.Util
{
    /// <summary>
    /// An enumeration of column type states.
    /// </summary>
    public enum ColumnDisplayStateTypeEnum
    {
        /// <summary>
        /// [DEPRECATED]
        /// 
        /// Unspecified defaults to the Field value.
        /// </summary>
        Unspecified = 0,

        /// <summary>
        /// Column should should display the given "id of a Obnevio.ColumnInfo.Field"
        /// </summary>
        System = 1,

        /// <summary>
        /// Column should should display using the given "id of a Obnevio.LFPropertySet.Field"
        /// </summary>
        Field = 2,

        /// <summary>
        /// Column should display the given LFTrustee column.
        /// </summary>
        RecycleBin = 3,
    }
}
