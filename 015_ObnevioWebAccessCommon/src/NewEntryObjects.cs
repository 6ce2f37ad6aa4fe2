using Obnevio.WebAccess.Resources;
using System;

namespace Obnevio.WebAccess.Common
{
	#region Metadata Load Enum & Structs

	/// <summary>
	/// This enum has the Flags attribute, so its values can be combined with bitwise OR.
	/// </summary>
	[Flags]
	public enum MetadataLoadFlags
	{
        /// <summary>
        /// Instead of loading all digital signatures, this flag will load only the latest version of all digital signatures.
        /// </summary>
        DigitalSignaturesOnlyLatestVersion = 0x40
	}

    /// <summary>
    /// Tells which metadata load to cancel, given by repository and handle.
    /// </summary>
    public struct MetadataCancelLoadParameters
	{
		public string Repository;
		public string Handle;
    }

    #endregion

}
