/*
 * Holds a required version, 9.1.0, as three integer constants.
 */
namespace Obnevio.WebAccess.Common.Util
{
	public struct ReqVersionNumber
	{
		public const int g_ReqMajor = 9;
		public const int g_ReqMinor = 1;
		public const int g_ReqSub = 0;
	}
}
