/*
 * Gets an outbound Windows SSPI credential for the current logon session, using the Negotiate
 * package or NTLM, and passes it with the server to the class's Negotiate method, returning that
 * method's string. The overloads that take no Kerberos flag try Negotiate first and, if anything
 * throws, repeat the whole attempt with NTLM. The credential handle is released in a finally
 * block, whether Negotiate returns or throws.
 */
using System;
using System.Runtime.InteropServices;
using System.Security.Principal;
using System.ServiceModel;

namespace Obnevio.LicenseManager.LMO
{
	internal partial class SspiHelper
	{
		/// <summary>
		/// Status and flag values as the Windows SSPI headers define them; SSPI calls here treat
		/// any result other than SEC_E_OK as failure.
		/// </summary>
		const int SEC_E_OK = 0x00000000;
		const int SEC_I_CONTINUE_NEEDED = 0x00090312;
		const int SEC_I_COMPLETE_NEEDED = 0x00090313;
		const int SEC_I_COMPLETE_AND_CONTINUE = 0x00090314;
		const int SECPKG_CRED_OUTBOUND = 0x00000002;
		const int ISC_REQ_CONNECTION = 2048;
		const int SECURITY_NETWORK_DREP = 0x00000000;

		/// <summary>
		/// Builds a service principal name in the HTTP service class, e.g. "srv01" gives
		/// "HTTP/srv01".
		/// </summary>
		static string GetSPN(string serverName)
		{
			return "HTTP/" + serverName;
		} //GetSPN

        [DllImport("secur32.dll", SetLastError = true, CallingConvention = CallingConvention.Winapi)]
        private static extern int AcquireCredentialsHandle(string pszPrincipal, string pszPackage, int fCredentialUse, IntPtr pAuthenticationID, IntPtr pAuthData, int pGetKeyFn, IntPtr pvGetkeyArgument, ref SECURITY_HANDLE phCredential, ref SECURITY_INTEGER ptsExpiry);
        [DllImport("secur32.dll", SetLastError = true, CallingConvention = CallingConvention.Winapi)]
        private static extern int FreeCredentialsHandle(ref SECURITY_HANDLE phCphCredential);
        /// <summary>
        /// The first InitializeSecurityContext overload takes no existing context and no input
        /// buffer, as SSPI expects on the first round; the second carries the context and the
        /// server's token on later rounds.
        /// </summary>
        [DllImport("secur32.dll", SetLastError = true, CallingConvention = CallingConvention.Winapi)]
        private static extern int InitializeSecurityContext(ref SECURITY_HANDLE phCredential, IntPtr phContext, string pszTargetName, uint fContextReq, uint Reserved1, uint TargetDataRep, IntPtr pInput, uint Reserved2, ref SECURITY_HANDLE phNewContext, ref SecBufferDesc pOutput, ref uint pfContextAttr, ref SECURITY_INTEGER ptsExpiry);
        [DllImport("secur32.dll", SetLastError = true, CallingConvention = CallingConvention.Winapi)]
        private static extern int InitializeSecurityContext(ref SECURITY_HANDLE phCredential, ref SECURITY_HANDLE phContext, string pszTargetName, uint fContextReq, uint Reserved1, uint TargetDataRep, ref SecBufferDesc pInput, uint Reserved2, ref SECURITY_HANDLE phNewContext, ref SecBufferDesc pOutput, ref uint pfContextAttr, ref SECURITY_INTEGER ptsExpiry);
        [DllImport("secur32.dll", SetLastError = true, CallingConvention = CallingConvention.Winapi)]
        private static extern int CompleteAuthToken(ref SECURITY_HANDLE phContext, ref SecBufferDesc pToken);
        [DllImport("secur32.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Winapi)]
        private static extern int DeleteSecurityContext(ref SECURITY_HANDLE phContext);

		/// <summary>
		/// Any exception from the Negotiate attempt is discarded, and only an exception from the
		/// NTLM retry reaches the caller.
		/// </summary>
		public static string SspiLogin(Server server)
		{
			try
			{
				return SspiLoginAuthAPIAware(server, true, false);
			}
			catch
			{
			}

			return SspiLoginAuthAPIAware(server, false, false);
		}

		public static string SspiLogin(Server server, bool bUseKerberos)
		{
			return SspiLoginAuthAPIAware(server, bUseKerberos, false);
		}

		/// <summary>
		/// Same fallback as SspiLogin, with the bUseAuthAPI choice passed unchanged to both
		/// attempts.
		/// </summary>
		public static string SspiLoginAuthAPIAware(Server server, bool bUseAuthAPI)
		{
			try
			{
				return SspiLoginAuthAPIAware(server, true, bUseAuthAPI);
			}
			catch
			{
			}

			return SspiLoginAuthAPIAware(server, false, bUseAuthAPI);
		}

		public static string SspiLoginAuthAPIAware(Server server, bool bUseKerberos, bool bUseAuthAPI)
		{
			SECURITY_HANDLE hCred = new SECURITY_HANDLE();
            SECURITY_INTEGER ptsExpiry = new SECURITY_INTEGER();

			// A null principal asks SSPI for the current user's credentials; a failing status
			// throws a bare Exception with no message, which the fallback overloads catch.
			if (AcquireCredentialsHandle
				(
				null,
				bUseKerberos? "Negotiate":"NTLM",
                SECPKG_CRED_OUTBOUND,
				IntPtr.Zero,
				IntPtr.Zero,
				0,
				IntPtr.Zero,
				ref hCred,
				ref ptsExpiry
				)!= SEC_E_OK )
				throw new System.Exception();

			// The handle is freed only once it was acquired; a failed acquire throws before this
			// try block.
			try
			{
				return Negotiate(server, bUseKerberos, ref hCred, bUseAuthAPI);
			}
			finally
			{
				FreeCredentialsHandle(ref hCred);
			}

		}
	}
}
