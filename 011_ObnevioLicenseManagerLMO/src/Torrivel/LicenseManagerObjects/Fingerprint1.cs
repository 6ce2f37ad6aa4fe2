using System;
using System.Management;
using System.Security.Cryptography;
using System.Text;

namespace Torrivel.LicenseManagerObjects
{
	/// <summary>
	/// A collection of IDs from a user's hardware.
	/// </summary>
	internal class Fingerprint1 : Fingerprint
	{
		private const int FingerprintByteLength = 15;

		internal Fingerprint1(string machineName)
			: base(machineName)
		{
		}

		/// <summary>
		/// The version of the current fingerprint.
		/// </summary>
		internal override int Version { get { return 1; } }

		/// <summary>
		/// The error threshold of a fingerprint.
		/// </summary>
		internal override int ErrorThreshold { get { return 3; } }

		/// <summary>
		/// Determines if the given array of bytes forms a valid version 1 fingerprint.
		/// </summary>
		/// <param name="fpBytes">The bytes of the fingerprint.</param>
		/// <returns>True if the array of bytes is a valid version 1 fingerprint; otherwise, false.</returns>
		internal static new bool IsValidFingerprint(byte[] fpBytes)
		{
			// Invalid if too short or too long
			if (fpBytes == null || fpBytes.Length != FingerprintByteLength)
				return false;

			// LRC is the XOR of bytes 0..13. It must equal byte 14, as QueryMachineInfo writes it.
			byte lrc = 0;
			for(int i = 0; i < fpBytes.Length - 1; i++)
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
			// 15 bytes = 2 bytes*7 hardware pieces + 1 LRC
			m_data = new byte[FingerprintByteLength];

			// The 7 hardware queries
			byte[] memory = LFMD5.ComputeHash(QueryMemory());
			m_data[0] = memory[0];
			m_data[1] = memory[1];
			byte[] motherboard = LFMD5.ComputeHash(QueryMotherboard());
			m_data[2] = motherboard[0];
			m_data[3] = motherboard[1];
			byte[] display = LFMD5.ComputeHash(QueryDisplay());
			m_data[4] = display[0];
			m_data[5] = display[1];
			// The raw MAC bytes are kept, not only the hash, because the host ID is decoded from
			// them below.
			byte[] mac = QueryMAC();
			byte[] macHash = LFMD5.ComputeHash(mac);
			m_data[6] = macHash[0];
			m_data[7] = macHash[1];
			byte[] disk = LFMD5.ComputeHash(QueryDisk());
			m_data[8] = disk[0];
			m_data[9] = disk[1];
			byte[] processor = LFMD5.ComputeHash(QueryProcessor());
			m_data[10] = processor[0];
			m_data[11] = processor[1];
			byte[] bios = LFMD5.ComputeHash(QueryBIOS());
			m_data[12] = bios[0];
			m_data[13] = bios[1];

			// LRC
			for (int i = 0; i < m_data.Length - 1; i++)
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
			ManagementClass mc = new ManagementClass(m_scope, new ManagementPath("Win32_OperatingSystem"), null);
			ManagementObjectCollection col = mc.GetInstances();
			string infoString = "";
			foreach (ManagementObject mo in col)
			{
				// Only the first instance is used. If it yields an empty string, the next instance
				// is tried.
				if (infoString == "")
				{
					// Throws if the first instance has no TotalVisibleMemorySize.
					infoString += mo["TotalVisibleMemorySize"].ToString();
				}
			}
			return System.Text.Encoding.Unicode.GetBytes(infoString);
		}

		/// <summary>
		/// Sends a query to the indicated machine to obtain the current
		/// installed video card.
		/// </summary>
		/// <returns>A byte representation of the hardware queried.</returns>
		protected byte[] QueryDisplay()
		{
			ManagementClass mc = new ManagementClass(m_scope, new ManagementPath("Win32_VideoController"), null);
			ManagementObjectCollection col = mc.GetInstances();
			string infoString = "";
			foreach (ManagementObject mo in col)
			{
				if (infoString == "")
				{
					if (mo["Name"] != null)
					{
						infoString += mo["Name"].ToString();
					}
				}
			}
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
			return System.Text.Encoding.Unicode.GetBytes(infoString);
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
					if (mo["Model"] != null)
					{
						infoString += mo["Model"].ToString();
					}
					if (mo["Name"] != null)
					{
						infoString += mo["Name"].ToString();
					}
					if (mo["SerialNumber"] != null)
					{
						infoString += mo["SerialNumber"].ToString();
					}
				}
			}
			return System.Text.Encoding.Unicode.GetBytes(infoString);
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
				// Takes the first IP-enabled adapter. A null MacAddress on such an adapter throws.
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
					if (mo["Manufacturer"] != null)
					{
						infoString += mo["Manufacturer"].ToString();
					}
					if (mo["Model"] != null)
					{
						infoString += mo["Model"].ToString();
					}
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
					// Any null property here throws, unlike the other queries, which skip null
					// values.
					infoString += mo["Manufacturer"].ToString();
					infoString += mo["Name"].ToString();
					infoString += mo["ProcessorId"].ToString();
					infoString += mo["Version"].ToString();
				}
			}
			return System.Text.Encoding.Unicode.GetBytes(infoString);
		}
	}
}
