/*
 * Result of a folder listing. On success it holds the listed items; when built from an exception
 * it holds the failure state and errors, and Results stays null.
 */
using System;
namespace Obnevio.WebAccess.Common.Scanning
{
	public class ScanningEntryListingResult : ScanningResult
	{
		private ScanningEntryListing[] results;
		public ScanningEntryListing[] Results
		{
			get
			{
				return this.results;
			}
			set
			{
				this.results = value;
			}
		}
		public ScanningEntryListingResult()
		{
		}
		public ScanningEntryListingResult(Exception ex) : base(ex)
		{
		}
		public ScanningEntryListingResult(ScanningEntryListing[] results) : base(true)
		{
			this.results = results;
		}
	}
}
