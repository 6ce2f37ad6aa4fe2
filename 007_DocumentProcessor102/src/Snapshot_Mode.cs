/*
 * Two UI modes and two batch modes, each for server or directory, numbered 1 to 4.
 */
namespace DocumentProcessor102
{
	public enum Snapshot_Mode
	{
		SNAPSHOTDRIVER_UI_SERVER = 1,
		SNAPSHOTDRIVER_UI_DIRECTORY,
		SNAPSHOTDRIVER_BATCH_SERVER,
		SNAPSHOTDRIVER_BATCH_DIRECTORY
	}
}
