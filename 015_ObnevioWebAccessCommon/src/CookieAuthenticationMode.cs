namespace Obnevio.WebAccess.Common
{
	/// <summary>
	/// Specifies which profiles may be used for cookie authentication.
	/// </summary>
	public enum CookieAuthenticationMode
	{
		/// <summary>
		/// Disabled allows no profile at all for cookie authentication.
		/// </summary>
		Disabled,
		AnyProfile,
		PublicOnly,
		PrivateOnly
	}
}
