using System;
using System.Text;
using System.Management;
using System.Text.RegularExpressions;

namespace Torrivel.LicenseManagerObjects
{
	/// <summary>
	/// An Exception that is thrown when the fingeprint
	/// passed in is invalid.
	/// </summary>
	public class InvalidFingerprintException : ApplicationException
	{
		/// <summary>
		/// Creates a new InvalidFingerprintException.
		/// </summary>
		public InvalidFingerprintException() : base("Hardware code is invalid") { }
	}

	/// <summary>
	/// An Exception that is thrown when a Hex string is invalid.
	/// </summary>
	public class InvalidHexException : ApplicationException
	{
		/// <summary>
		/// Creates a new InvalidHexException
		/// </summary>
		public InvalidHexException() : base("Hex string is invalid") { }
	}

	/// <summary>
	/// A collection of IDs from a user's hardware.
	/// </summary>
	public abstract class Fingerprint
	{
		/// <summary>
		/// The current fingerprint version to use.
		/// </summary>
		public const int CURRENT_FINGERPRINT_VERSION = 2;

		/// <summary>
		/// The error threshold of a fingerprint.
		/// </summary>
		internal abstract int ErrorThreshold { get; }

		/// <summary>
		/// The version of the current fingerprint.
		/// </summary>
		internal abstract int Version { get; }

		/// <summary>
		/// Sends the queries to the user's system to obtain
		/// hardware information and populates the corresponding
		/// fields of the class.
		/// </summary>
		protected abstract void QueryMachineInfo();

		/// <summary>
		/// Constructor that is invoked by the child classes.
		/// </summary>
		/// <param name="machineName">
		/// The machine to obtain hardware information from.
		/// If none is given, information pertaining to the current
		/// machine is returned.
		/// </param>
		protected Fingerprint(string machineName)
		{
			// Set our machine name
			if (!string.IsNullOrEmpty(machineName))
			{
				// Queries go to the remote machine's CIMV2 namespace; a null scope leaves them on
				// the local machine.
				m_scope = new ManagementScope(string.Format("\\\\{0}\\ROOT\\CIMV2", machineName));
			}
			// Do the queries!
			QueryMachineInfo();
			// Set the host ID.
			// It needs to be set after querying because the queries provide it.
			m_hostID = m_hostID.ToLower().Replace(":", "-");
		}

		#region Private/Protected Fields

		/// <summary>
		/// The raw data obtained from the machine's queries.
		/// </summary>
		protected byte[] m_data;
		/// <summary>
		/// The hex string version of the above data.
		/// </summary>
		protected string m_hexData;
		/// <summary>
		/// The unique name that these queries apply to.
		/// </summary>
		protected string m_hostID;

		/// <summary>
		/// The WMI ManagementScope.
		/// This is used to target queries at a specific machine.
		/// This is not accessible outside this class hierarchy in order to
		/// prevent the targeting of the wrong machine when exposed
		/// to the SDK.
		/// </summary>
		protected ManagementScope m_scope;

		#endregion Private/Protected Fields

		#region Internal Fields

		/// <summary>
		/// Returns the fingerprint's Raw Data.
		/// </summary>
		internal byte[] Data
		{
			get
			{
				return m_data;
			}
		}

		/// <summary>
		/// Returns the fingerprint's Hex String.
		/// </summary>
		internal string HexData
		{
			get
			{
				return m_hexData;
			}
		}

		/// <summary>
		/// A unique identifier, constructed from hardware information.
		/// </summary>
		internal string HostID
		{
			get
			{
				return m_hostID;
			}
		}

		#endregion Internal Fields

		#region Fingerprint Utility Functions

		/// <summary>
		/// Determines if this Fingerprint object matches
		/// the current machine within the allowed margin
		/// as defined by ErrorThreshold;
		/// </summary>
		/// <returns>
		/// True if the matching is within the margin, or
		/// false if the matching is outside the margin.
		/// </returns>
		internal bool IsValidFingerprintForCurrentMachine()
		{
			// Builds a fresh fingerprint of this machine, of the same version as the stored one,
			// so the byte layouts line up pair for pair.
			Fingerprint fingerprint = GetFingerprint(Version);
			// Later versions start with a version byte that is skipped.
			int start = Version == 1 ? 0 : 1;
			// Walks hardware pairs only, skipping the leading version byte (when present) and the
			// trailing LRC. For a 16-byte v2 fingerprint, (16 - 1 - 1) / 2 = 7 pairs; for a
			// 15-byte v1, (15 - 1 - 0) / 2 = 7.
			int length = (Data.Length - 1 - start) / 2;
			int numErrors = 0;
			for (int i = 0; i < length; i++)
			{
				// A pair counts as one error if either of its two bytes differs, so each hardware
				// piece adds at most one error.
				if (fingerprint.Data[start+2*i] != Data[start+2*i] || fingerprint.Data[start+2*i+1] != Data[start+2*i+1])
				{
					numErrors++;
				}
			}
			// Strictly less than the threshold. With a threshold of 3, up to two changed hardware
			// pieces still match and three do not.
			return numErrors < ErrorThreshold;
		}

		/// <summary>
		/// Takes a set of bytes and converts it to a hex string.
		/// </summary>
		/// <param name="bytes">The bytes to convert.</param>
		/// <returns>A Hex string represented by the bytes.</returns>
		internal static string BytesToHexString(byte[] bytes)
		{
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < bytes.Length; i++)
				sb.Append(bytes[i].ToString("X2"));
			return sb.ToString();
		}

		/// <summary>
		/// Zips the hex pair into their equivalent byte representation.
		/// </summary>
		/// <param name="hexString">Hex string to convert.</param>
		/// <returns>Representation of the hex string in its equivalent bytes.</returns>
		internal static byte[] HexStringToBytes(string hexString)
		{
			// An odd-length string drops its last character. byte.Parse throws FormatException on
			// a non-hex pair; it does not throw InvalidHexException.
			byte[] bytes = new byte[hexString.Length/2];
			for (int i = 0; i < bytes.Length; i++)
				bytes[i] = byte.Parse(hexString.Substring(i*2, 2), System.Globalization.NumberStyles.HexNumber);
			return bytes;
		}

		/// <summary>
		/// Removes any white space characters in a string.
		/// </summary>
		/// <param name="str">The string with any white space characters.</param>
		/// <returns>A string without the white space characters.</returns>
		internal static string RemoveWhiteSpace(string str)
		{
			// Removes every whitespace character, including those inside values, so "ABC 123" and
			// "ABC123" hash the same.
			return Regex.Replace(str, "\\s", "");
		}

		/// <summary>
		/// Determines if the given array of bytes forms a valid fingerprint of any version.
		/// </summary>
		/// <param name="fpBytes">The bytes of the fingerprint.</param>
		/// <returns>True if the array of bytes is a valid fingerprint; otherwise, false.</returns>
		internal static bool IsValidFingerprint(byte[] fpBytes)
		{
			// Quick fail for null or empty array
			if (fpBytes == null || fpBytes.Length == 0)
			{
				return false;
			}
			// V1 fingerprint
			// First byte is not the fingerprint version (length is 15)
			else if (fpBytes.Length % 2 == 1)
			{
				// The odd length is the only thing that routes to v1; the 15-byte length and the
				// LRC are checked inside.
				return Fingerprint1.IsValidFingerprint(fpBytes);
			}
			// V2 fingerprint
			// First byte is the fingerprint version (length is 16)
			else
			{
				// Even lengths must start with version byte 2; no other even-length version is
				// recognized here.
				return fpBytes[0] == 2 && Fingerprint2.IsValidFingerprint(fpBytes);
			}
		}

		/// <summary>
		/// Determines if the given string forms a valid fingerprint of any version.
		/// </summary>
		/// <param name="fpString">A hex string representation of the fingerprint.</param>
		/// <returns>True if the string converts into a valid fingerprint; otherwise, false.</returns>
		internal static bool IsValidFingerprint(string fpString)
		{
			// A null string throws here instead of returning false, because HexStringToBytes reads
			// its Length.
			return IsValidFingerprint(HexStringToBytes(fpString));
		}

		#endregion Fingerprint Utility Functions

		#region Fingerprint Factory Functions

		/// <summary>
		/// Gets the fingerprint with default fingerprint version for the current machine.
		/// </summary>
		/// <returns>An instance of the default fingerprint version.</returns>
		internal static Fingerprint GetFingerprint()
		{
			return GetFingerprint(CURRENT_FINGERPRINT_VERSION);
		}

		/// <summary>
		/// Gets the fingerprint of specified version for the current machine.
		/// </summary>
		/// <param name="version">
		/// An integer value that defines which fingerprint version to use. The
		/// accepted values are defined within this class.
		/// </param>
		/// <returns>An instance of the specified fingerprint version.</returns>
		internal static Fingerprint GetFingerprint(int version)
		{
			return GetFingerprint(null, version);
		}

		/// <summary>
		/// Gets the fingerprint of specified version for the specified machine on the network.
		/// </summary>
		/// <param name="machineName">
		/// The name of the network machine to obtain the fingerprint from.
		/// Pass in NULL or empty string to obtain information for the current machine.
		/// </param>
		/// <param name="version">
		/// An integer value that defines which fingerprint version to use. The
		/// accepted values are defined within this class.
		/// </param>
		/// <returns>An instance of the specified fingerprint version.</returns>
		internal static Fingerprint GetFingerprint(string machineName, int version)
		{
			switch (version)
			{
				case 1:
					return new Fingerprint1(machineName);
				case 2:
					return new Fingerprint2(machineName);
				default:
					// Only versions 1 and 2 can be built. The 0 that GetFingerprintVersion returns
					// for older releases is not accepted here.
					throw new ArgumentOutOfRangeException();
			}
		}

		/// <summary>
		/// Gets the version of the fingerprint that should be used for the given product and version number.
		/// </summary>
		/// <param name="product">The product to use when determining the fingerprint version.</param>
		/// <param name="version">The version of the product to use when determining the fingerprint version.</param>
		/// <returns>
		/// An integer value that defines which fingerprint version to use. The
		/// accepted return values are defined within this class.
		/// </returns>
		internal static int GetFingerprintVersion(ObnevioProduct product, Version version)
		{
			if (version == null)
			{
				// A missing product version means the current fingerprint version.
				return CURRENT_FINGERPRINT_VERSION;
			}

			// Most of the product activation code versions that we need to check against don't have the build
			// number specified.  This causes problems for the first main release of the version (.0) since 
			// the build number is appended and will make anything built later than the 0 version think that 
			// it's actually earlier since the build number is 0 to begin with.  To resolve this problem, we
			// parse the version into Version(Major,Minor) and only use Major and Minor during the deciding
			// process.
			//
			// Version list for disambiguation purposes.
			// 8.0 - Version.Parse("8.0")   - < V1 V2
			// 8.1 - Version.Parse("8.1")   - < V1 V2
			Version v8d0 = new Version(8, 0);
			// Two-part versions compare with Build and Revision as -1, so new Version(8, 0, 5) is
			// greater than v8d0 and falls into the "8.0 <" branches.
			Version v8d1 = new Version(8, 1);

			switch (product)
			{
				// Products that do not need a change in fingerprint, only in product code.
				case ObnevioProduct.Client:		// Version 8.0
				case ObnevioProduct.Snapshot:	// Version 8.0
					// 0 is not a fingerprint version GetFingerprint can build; callers must treat
					// it separately.
					return 0;
				case ObnevioProduct.AgendaManager:
					if (version <= v8d0)
						// - < 8.0
						return 0;
					else if (version > v8d0)
						// 8.0 <
						return 2;
					// Unreachable, because the two conditions above cover every version.
					break;
				case ObnevioProduct.ImportAgent:
					if (version < v8d1)
						// - < 8.1
						return 0;
					else if (version == v8d1)
						// 8.1
						return 1;
					else if (version > v8d1)
						// 8.1 <
						return 2;
					break;
				case ObnevioProduct.Plus:
					if (version < v8d0)
						// - < 8.0
						return 0;
					else if (version <= v8d1)
						// 8.0 - 8.1
						return 1;
					else if (version > v8d1)
						// 8.1 <
						return 2;
					break;
				case ObnevioProduct.QuickFields:
					if (version < v8d0)
						// - < 8.0
						return 0;
					else if (version == v8d0)
						// 8.0
						return 1;
					else if (version > v8d0)
						// 8.0 <
						return 2;
					break;
				case ObnevioProduct.ScanConnect:
					if (version <= v8d0)
						// - - 8.0
						return 0;
					else if (version > v8d0)
						// 8.0 <
						return 2;
					break;
				case ObnevioProduct.Server:
					if (version < v8d0)
						// - < 8.0
						return 0;
					else if (version <= v8d1)
						// 8.0 - 8.1
						return 1;
					else if (version > v8d1)
						// 8.1 <
						return 2;
					break;
				case ObnevioProduct.WebAccess:
					if (version < v8d1)
						// - < 8.1
						return 0;
					else if (version == v8d1)
						// 8.1
						return 1;
					else if (version > v8d1)
						// 8.1 <
						return 2;
					break;
				case ObnevioProduct.WebLink:
					if (version < v8d0)
						// - < 8.0
						return 0;
					else if (version == v8d0)
						// 8.0
						return 1;
					else if (version > v8d0)
						// 8.0 <
						return 2;
					break;
				case ObnevioProduct.Workflow:
					if (version <= v8d0)
						// - - 8.0
						return 0;
					else if (version > v8d0)
						// 8.0 <
						return 2;
					break;
			}

			// Unknown products fall back to the current fingerprint
			return CURRENT_FINGERPRINT_VERSION;
		}

		/// <summary>
		/// Takes a product ID from an activation code and converts it into a ObnevioProduct.  If an unknown value is
		/// passed in, then the Unknown enum value is returned.
		/// </summary>
		/// <param name="productID">Product ID from an activation code</param>
		/// <returns>Product that the activation code is for, or Unknown if the given value is unrecognized</returns>
		internal static ObnevioProduct ProductIdToProduct(int productID)
		{
			switch (productID)
			{
				case 3: return ObnevioProduct.Client;
				case 16: return ObnevioProduct.Plus;
				// Several IDs map to one product; ID 41 (SDK) and any unlisted ID fall to the
				// current version in GetFingerprintVersion.
				case 18: case 19: case 20: return ObnevioProduct.WebLink;
				case 21: case 27: return ObnevioProduct.Snapshot;
				case 25: return ObnevioProduct.ImportAgent;
				case 26: return ObnevioProduct.QuickFields;
				case 30: return ObnevioProduct.WebAccess;
				case 41: return ObnevioProduct.SDK;
				case 70: return ObnevioProduct.Workflow;
				case 71: case 72: case 73: case 74: return ObnevioProduct.Server;
				case 100: case 126: case 163: return ObnevioProduct.ScanConnect;
				default: return ObnevioProduct.Unknown;
			}
		}

		/// <summary>
		/// Gets the version of the fingerprint that should be used for the given product and version number.
		/// </summary>
		/// <param name="productID">The ID of the product to use when determining the fingerprint version.</param>
		/// <param name="version">The version of the product to use when determining the fingerprint version.</param>
		/// <returns>
		/// An integer value that defines which fingerprint version to use. The
		/// accepted return values are defined within this class.
		/// </returns>
		public static int GetFingerprintVersion(int productID, Version version)
		{
			return GetFingerprintVersion(ProductIdToProduct(productID), version);
		}

		/// <summary>
		/// Takes a product class from an activation code and converts it into a ObnevioProduct.  If an unknown value is
		/// passed in, then the Unknown enum value is returned.
		/// </summary>
		/// <param name="productClass">Product class from an activation code</param>
		/// <returns>Product that the activation code is for, or Unknown if the given value is unrecognized</returns>
		internal static ObnevioProduct ProductClassToObnevioProduct(string productClass)
		{
			switch (productClass)
			{
				// The match is exact and case-sensitive; any other spelling gives Unknown.
				case "AGENDA_MANAGER": return ObnevioProduct.AgendaManager;
				case "PLUS": return ObnevioProduct.Plus;
				case "QUICK_FIELDS": return ObnevioProduct.QuickFields;
				case "SERVER": return ObnevioProduct.Server;
				case "WEB_ACCESS": return ObnevioProduct.WebAccess;
				case "WEBLINK": return ObnevioProduct.WebLink;
				case "WORKFLOW": return ObnevioProduct.Workflow;
				default: return ObnevioProduct.Unknown;
			}
		}

		/// <summary>
		/// Gets the version of the fingerprint that should be used for the given product and version number.
		/// </summary>
		/// <param name="productClass">The class of the product to use when determining the fingerprint version.</param>
		/// <param name="version">The version of the product to use when determining the fingerprint version.</param>
		/// <returns>
		/// An integer value that defines which fingerprint version to use. The
		/// accepted return values are defined within this class.
		/// </returns>
		internal static int GetFingerprintVersion(string productClass, Version version)
		{
			return GetFingerprintVersion(ProductClassToObnevioProduct(productClass), version);
		}

		#endregion Fingerprint Factory Functions
	}
}
