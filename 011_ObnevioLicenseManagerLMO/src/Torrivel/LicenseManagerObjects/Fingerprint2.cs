using System;
using System.Management;

namespace Torrivel.LicenseManagerObjects
{
	/// <summary>
	/// A collection of IDs from a user's hardware.
	/// Version 2
	/// </summary>
	internal class Fingerprint2 : Fingerprint
	{
		private const int FingerprintByteLength = 16;

		internal Fingerprint2(string machineName)
			: base(machineName)
		{
		}

		/// <summary>
		/// The version of the current fingerprint.
		/// </summary>
		internal override int Version { get { return 2; } }

		/// <summary>
		/// The error threshold of a fingerprint.
		/// </summary>
		internal override int ErrorThreshold { get { return 3; } }

		/// <summary>
		/// Determines if the given array of bytes forms a valid version 2 fingerprint.
		/// </summary>
		/// <param name="fpBytes">The bytes of the fingerprint.</param>
		/// <returns>True if the array of bytes is a valid version 2 fingerprint; otherwise, false.</returns>
		internal static new bool IsValidFingerprint(byte[] fpBytes)
		{
			// Invalid if too short or too long
			if (fpBytes == null || fpBytes.Length != FingerprintByteLength)
				return false;

			// Invalid if version byte isn't there
			if (fpBytes[0] != CURRENT_FINGERPRINT_VERSION)
				return false;

			byte lrc = 0;
			// The LRC starts after the version byte: the XOR of bytes 1..14 must equal byte 15.
			for(int i = 1; i < fpBytes.Length - 1; i++)
			{
				lrc ^= fpBytes[i];
			}
			return fpBytes[fpBytes.Length - 1] == lrc;
		}

		/// <summary>
		/// Sends the queries to the user's system to obtain
		/// hardware information and populates the corresponding
		/// fields of the class.
		/// </summary>
		protected override void QueryMachineInfo()
		{
			m_data = new byte[FingerprintByteLength];
			// The version byte leads the data and is left out of both the LRC and the error count.
			m_data[0] = (byte)Version;

			// The 7 hardware queries
			byte[] memory = LFMD5.ComputeHash(QueryMemory());
			m_data[1] = memory[0];
			m_data[2] = memory[1];
			byte[] motherboard = LFMD5.ComputeHash(QueryMotherboard());
			m_data[3] = motherboard[0];
			m_data[4] = motherboard[1];
			byte[] display = LFMD5.ComputeHash(QueryDisplay());
			m_data[5] = display[0];
			m_data[6] = display[1];
			byte[] mac = QueryMAC();
			byte[] macHash = LFMD5.ComputeHash(mac);
			m_data[7] = macHash[0];
			m_data[8] = macHash[1];
			byte[] disk = LFMD5.ComputeHash(QueryDisk());
			m_data[9] = disk[0];
			m_data[10] = disk[1];
			byte[] processor = LFMD5.ComputeHash(QueryProcessor());
			m_data[11] = processor[0];
			m_data[12] = processor[1];
			byte[] bios = LFMD5.ComputeHash(QueryBIOS());
			m_data[13] = bios[0];
			m_data[14] = bios[1];

			// LRC
			for (int i = 1; i < m_data.Length - 1; i++)
				m_data[m_data.Length-1] ^= m_data[i];

			// Host ID is the translation of the MAC
			m_hostID = System.Text.Encoding.Unicode.GetString(mac);

			// Set the hex data
			m_hexData = Fingerprint.BytesToHexString(m_data);
		}

		// The query functions.  They return a byte[].
		// The byte[] is what is used when calculatin the queries for this machine.
		// Obtain the string from this byte[] if the string is needed in the future.

		/// <summary>
		/// Sends a query to the indicated machine to obtain the current
		/// installed memory.
		/// </summary>
		/// <returns>A byte representation of the hardware queried.</returns>
		protected byte[] QueryMemory()
		{
			ManagementClass mc = new ManagementClass(m_scope, new ManagementPath("Win32_PhysicalMemory"), null);
			ManagementObjectCollection col = mc.GetInstances();
			UInt64 accumulator = 0;
			foreach (ManagementObject mo in col)
			{
				if (mo["Capacity"] != null)
				{
					// Sums every memory module's capacity, e.g. two 8589934592-byte modules give
					// "17179869184". Swapping modules of equal total size keeps the same value.
					accumulator += (UInt64)mo["Capacity"];
				}
			}
			return System.Text.Encoding.Unicode.GetBytes(accumulator.ToString());
		}

		/// <summary>
		/// Sends a query to the indicated machine to obtain the current
		/// installed video card.
		/// </summary>
		/// <returns>A byte representation of the hardware queried.</returns>
		protected byte[] QueryDisplay()
		{
			// return a fixed bunch of (nothing)
			string infoString = "";
			// Always empty, so the display pair is the same constant on every machine and never
			// counts as an error between v2 fingerprints.
			return System.Text.Encoding.Unicode.GetBytes(infoString);
		}

		/// <summary>
		/// Sends a query to the indicated machine to obtain the BIOS.
		/// </summary>
		/// <returns>A byte representation of the hardware queried.</returns>
		protected byte[] QueryBIOS()
		{
			ManagementClass mc = new ManagementClass(m_scope, new ManagementPath("Win32_BIOS"), null);
			ManagementObjectCollection col = mc.GetInstances();
			string infoString = "";
			foreach (ManagementObject mo in col)
			{
				if (infoString == "")
				{
					if (mo["Manufacturer"] != null)
					{
						infoString += mo["Manufacturer"].ToString();
					}
					if (mo["SerialNumber"] != null)
					{
						infoString += mo["SerialNumber"].ToString();
					}
				}
			}
			// Whitespace is removed before encoding, so padding differences in WMI strings do not
			// change the hash.
			return System.Text.Encoding.Unicode.GetBytes(RemoveWhiteSpace(infoString));
		}

		/// <summary>
		/// Sends a query to the indicated machine to obtain the 
		/// motherboard.
		/// </summary>
		/// <returns>A byte representation of the hardware queried.</returns>
		protected byte[] QueryMotherboard()
		{
			ManagementClass mc = new ManagementClass(m_scope, new ManagementPath("Win32_BaseBoard"), null);
			ManagementObjectCollection col = mc.GetInstances();
			string infoString = "";
			foreach (ManagementObject mo in col)
			{
				if (infoString == "")
				{
					if (mo["Manufacturer"] != null)
					{
						infoString += mo["Manufacturer"].ToString();
					}
					if (mo["Product"] != null)
					{
						infoString += mo["Product"].ToString();
					}
					if (mo["SerialNumber"] != null)
					{
						infoString += mo["SerialNumber"].ToString();
					}
				}
			}
			return System.Text.Encoding.Unicode.GetBytes(RemoveWhiteSpace(infoString));
		}

		/// <summary>
		/// Sends a query to the indicated machine to obtain the first
		/// network adapter card.
		/// </summary>
		/// <returns>A byte representation of the hardware queried.</returns>
		protected byte[] QueryMAC()
		{
			ManagementClass mc = new ManagementClass(m_scope, new ManagementPath("Win32_NetworkAdapterConfiguration"), null);
			ManagementObjectCollection col = mc.GetInstances();
			string infoString = "";
			foreach (ManagementObject mo in col)
			{
				if (infoString == "" && (bool)mo["IPEnabled"])
				{
					infoString += mo["MacAddress"].ToString() ;
				}
			}
			return System.Text.Encoding.Unicode.GetBytes(infoString);
		}

		/// <summary>
		/// Sends a query to the indicated machine to obtain the
		/// first hard disk.
		/// </summary>
		/// <returns>A byte representation of the hardware queried.</returns>
		protected byte[] QueryDisk()
		{
			ManagementClass mc = new ManagementClass(m_scope, new ManagementPath("Win32_DiskDrive"), null);
			ManagementObjectCollection col = mc.GetInstances();
			string infoString = "";
			foreach (ManagementObject mo in col)
			{
				if (infoString == "")
				{
					// Only the disk signature is used. A first disk without one gives an empty
					// string and lets the next disk be tried.
					if (mo["Signature"] != null)
					{
						// Uint32.ToString() returns negative values.
						// Test case: a negative Signature gets stringified
						// as a negative in this function, but results in
						// a %d format arg in VFMNativeLib when calling ToString().
						// Putting this here normalizes the Signature for parsing
						// in VFMNativeLib.
						if (mo["Signature"].GetType() == typeof(UInt32))
							infoString += unchecked((int)(UInt32)mo["Signature"]).ToString();
						else
							infoString += mo["Signature"].ToString();
					}
				}
			}
			return System.Text.Encoding.Unicode.GetBytes(infoString);
		}

		/// <summary>
		/// Sends a query to the indicated machine to obtain the
		/// first processor.
		/// </summary>
		/// <returns>A byte representation of the hardware queried.</returns>
		protected byte[] QueryProcessor()
		{
			ManagementClass mc = new ManagementClass(m_scope, new ManagementPath("Win32_Processor"), null);
			ManagementObjectCollection col = mc.GetInstances();
			string infoString = "";
			foreach (ManagementObject mo in col)
			{
				if (infoString == "")
				{
					// Null properties are skipped, so a processor missing some fields still
					// fingerprints. Concatenation without separators can let different field
					// splits produce the same string.
					if (mo["L2CacheSize"] != null)
					{
						infoString += mo["L2CacheSize"].ToString();
					}
					if (mo["Level"] != null)
					{
						infoString += mo["Level"].ToString();
					}
					if (mo["Manufacturer"] != null)
					{
						infoString += mo["Manufacturer"].ToString();
					}
					if (mo["ProcessorId"] != null)
					{
						infoString += mo["ProcessorId"].ToString();
					}
				}
			}
			return System.Text.Encoding.Unicode.GetBytes(RemoveWhiteSpace(infoString));
		}
	}
}
