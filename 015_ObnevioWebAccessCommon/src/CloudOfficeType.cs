namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// Values are numbered by declaration order, so inserting or reordering members changes stored
    /// or transmitted numeric values.
    /// </summary>
    public enum CloudOfficeType
    {
        /// <summary>
        /// use Microsoft Office 365 cloud to edit Office files
        /// </summary>
        Office365,

        /// <summary>
        /// use Obnevio Office Life Cycle plugin to edit Office files
        /// </summary>
        OfficePlugin,

        /// <summary>
        /// prompt user to install Obnevio Office Life Cycle plugin to edit Office files on Obnevio cloud
        /// </summary>
        Prompt
    };
}
