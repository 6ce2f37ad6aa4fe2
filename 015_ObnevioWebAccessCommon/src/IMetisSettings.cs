using System.Collections.Generic;

namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// IMetisSettings interface
    /// </summary>
    public interface IMetisSettings
    {
        /// <summary>
        /// Gets and sets the Max Page an entry.
        /// </summary>
        int ldpsMaxPage { get; set; }

        /// <summary>
        /// Gets and sets the exclusion type list.
        /// </summary>
        System.Collections.Generic.List<string> ldpsExclusionTypeList { get; set; }
    }
}
