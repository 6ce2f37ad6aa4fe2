using System;
using System.Runtime.InteropServices;

namespace Obnevio.LicenseManager.LMO
{
	/// <summary>
	/// The secur32 structures and the token exchange used by the logins in SspiHelper.cs.
	/// </summary>
	internal partial class SspiHelper
	{
		const int SECBUFFER_VERSION = 0;
		const int SECBUFFER_TOKEN = 2;
		const int MAX_TOKEN_SIZE = 12288;

		[StructLayout(LayoutKind.Sequential)]
		struct SECURITY_HANDLE
		{
			public IntPtr LowPart;
			public IntPtr HighPart;
		}

		[StructLayout(LayoutKind.Sequential)]
		struct SECURITY_INTEGER
		{
			public uint LowPart;
			public int HighPart;
		}

		[StructLayout(LayoutKind.Sequential)]
		struct SecBuffer
		{
			public int cbBuffer;
			public int BufferType;
			public IntPtr pvBuffer;
		}

		[StructLayout(LayoutKind.Sequential)]
		struct SecBufferDesc
		{
			public int ulVersion;
			public int cBuffers;
			public IntPtr pBuffers;
		}

		/// <summary>
		/// Builds the first token of the handshake for the license manager host (or the Auth API
		/// host) and returns it base64-encoded; the server completes the exchange from it.
		/// </summary>
		static string Negotiate(Server server, bool bUseKerberos, ref SECURITY_HANDLE hCred, bool bUseAuthAPI)
		{
			string host = bUseAuthAPI && !string.IsNullOrEmpty(server.AuthAPIFQDN) ? server.AuthAPIFQDN : server.FQDN;
			host = host.Split(':')[0];

			IntPtr tokenBuffer = Marshal.AllocHGlobal(MAX_TOKEN_SIZE);
			IntPtr secBuffer = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(SecBuffer)));
			SECURITY_HANDLE hContext = new SECURITY_HANDLE();
			try
			{
				Marshal.StructureToPtr(new SecBuffer { cbBuffer = MAX_TOKEN_SIZE, BufferType = SECBUFFER_TOKEN, pvBuffer = tokenBuffer }, secBuffer, false);
				SecBufferDesc output = new SecBufferDesc { ulVersion = SECBUFFER_VERSION, cBuffers = 1, pBuffers = secBuffer };
				uint contextAttributes = 0;
				SECURITY_INTEGER expiry = new SECURITY_INTEGER();

				int result = InitializeSecurityContext(ref hCred, IntPtr.Zero, GetSPN(host), ISC_REQ_CONNECTION, 0, SECURITY_NETWORK_DREP, IntPtr.Zero, 0, ref hContext, ref output, ref contextAttributes, ref expiry);
				if (result == SEC_I_COMPLETE_NEEDED || result == SEC_I_COMPLETE_AND_CONTINUE)
				{
					result = CompleteAuthToken(ref hContext, ref output);
				}
				if (result != SEC_E_OK && result != SEC_I_CONTINUE_NEEDED)
				{
					throw new System.Exception();
				}

				SecBuffer token = (SecBuffer)Marshal.PtrToStructure(secBuffer, typeof(SecBuffer));
				byte[] bytes = new byte[token.cbBuffer];
				Marshal.Copy(token.pvBuffer, bytes, 0, token.cbBuffer);
				DeleteSecurityContext(ref hContext);
				return Convert.ToBase64String(bytes);
			}
			finally
			{
				Marshal.FreeHGlobal(secBuffer);
				Marshal.FreeHGlobal(tokenBuffer);
			}
		}
	}
}
