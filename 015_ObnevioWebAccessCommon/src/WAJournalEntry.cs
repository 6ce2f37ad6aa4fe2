/*
 * Holds one journal record: its id, schema, text and timestamp.
 */
using System;

namespace Obnevio.WebAccess.Common
{
	public class WAJournalEntry
	{
		public long ID { get; set; }
		public string Schema { get; set; }
		public string Text { get; set; }
		public DateTime Timestamp { get; set; }
	}
}
