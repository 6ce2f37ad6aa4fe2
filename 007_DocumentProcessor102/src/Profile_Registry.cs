/*
 * Current user is 1 and local machine is 2, so zero matches no member.
 */
namespace DocumentProcessor102
{
	public enum Profile_Registry
	{
		SNAPSHOT_CURRENT_USER = 1,
		SNAPSHOT_LOCAL_MACHINE
	}
}
