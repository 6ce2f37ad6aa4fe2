namespace Obnevio.WebAccess.Common
{
	/// <summary>
	/// Represents an method that maps an entry ID to an entry name.
	/// </summary>
	/// <param name="entryId">The entry ID</param>
	/// <returns>The entry name</returns>
	public delegate string EntryIdToName(int entryId);
}
