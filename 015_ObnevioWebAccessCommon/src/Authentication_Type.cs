/*
 * Ways a user can be authenticated to the repository.
 */
namespace Obnevio.WebAccess.Common
{
	public enum Authentication_Type
	{
		LF,
		WINDOWS,
		AUTO,
		PROFILE
	}
}
