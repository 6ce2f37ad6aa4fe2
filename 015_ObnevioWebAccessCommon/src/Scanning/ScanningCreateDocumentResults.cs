/*
 * Result of creating a document. On success it carries the new ScanningEntry; when built from an
 * exception it holds the failure state and errors, and ResultEntry stays null.
 */
using System;
namespace Obnevio.WebAccess.Common.Scanning
{
	public class ScanningCreateDocumentResults : ScanningResult
	{
		private ScanningEntry resultEntry;
		public ScanningEntry ResultEntry
		{
			get
			{
				return this.resultEntry;
			}
			set
			{
				this.resultEntry = value;
			}
		}
		public ScanningCreateDocumentResults()
		{
		}
		public ScanningCreateDocumentResults(ScanningEntry entry) : base(true)
		{
			this.resultEntry = entry;
		}
		public ScanningCreateDocumentResults(Exception ex) : base(ex)
		{
		}
	}
}
