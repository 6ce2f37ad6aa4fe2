namespace Torrivel.LicenseManagerObjects
{
	/// <summary>
	/// Products told apart when choosing a hardware fingerprint version (see
	/// Fingerprint.ProductIdToProduct and ProductClassToObnevioProduct).
	/// </summary>
	public enum ObnevioProduct
	{
		Unknown,
		Client,
		Snapshot,
		AgendaManager,
		ImportAgent,
		Plus,
		QuickFields,
		ScanConnect,
		Server,
		WebAccess,
		WebLink,
		Workflow,
		SDK
	}
}
