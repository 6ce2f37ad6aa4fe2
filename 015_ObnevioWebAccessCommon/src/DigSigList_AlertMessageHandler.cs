namespace Obnevio.WebAccess.Common
{
	/// <summary>
	/// Represents the method that will handle the DigSigList_AlertMessageHandler event of a DigSigList object.
	/// </summary>
	/// <param name="alertMsg">The message text of the alert.</param>
	public delegate void DigSigList_AlertMessageHandler(string alertMsg);
}
