using System;

namespace Obnevio.WebAccess.Common.Util
{
    /// <summary>
    /// Flags indicating the state of a business process.
    /// </summary>
    [Flags]
    public enum BpFlags
    {
        /// <summary>
        /// There is nothing particularly special about this business process.
        /// </summary>
        None = 0x0000,

        /// <summary>
        /// The business process is disabled.
        /// </summary>
        Disabled = 0x0001,

        /// <summary>
        /// The business process is retired.
        /// </summary>
        Retired = 0x0002,
    }
}
