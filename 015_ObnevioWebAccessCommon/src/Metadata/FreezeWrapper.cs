using System;
using System.Collections.Generic;
using System.Linq;
using Obnevio.RepositoryAccess;
using Obnevio.RepositoryAccess.Records;

namespace Obnevio.WebAccess.Common.Metadata
{
	/// <summary>
	/// This class is responsible for handling the freeze API calls and putting the proper freeze information
	/// into the results XML to be returned from the web service
	/// </summary>
	public class FreezeWrapper : MetadataSectionWrapper
	{
		/// <summary>
		/// Set once in the constructor and used for the records-management check, entry lookups and
		/// the session locale.
		/// </summary>
		private WARepository m_repo;
		public FreezeWrapper( WARepository repo ) : this( repo, DateTime.MinValue ) { }

		/// <summary>
		/// A single summary object is filled by AddResult, so each call replaces its freezes list
		/// with one built from m_freezes.
		/// </summary>
		private FreezeSummary freezeSummary = new FreezeSummary();
		/// <summary>
		/// Keyed by freeze id, so one freeze seen on several entries keeps a single merged record.
		/// </summary>
		private Dictionary<int, EntryFreezeInfoInternal> m_freezes = new Dictionary<int, EntryFreezeInfoInternal>();

		public FreezeWrapper( WARepository repo, DateTime lastRead )
			: base( lastRead )
		{
			m_repo = repo;
		}

		/// <summary>
		/// Process the entry
		/// </summary>
		/// <param name="_entry">A EntryInfo object</param>
		public override void Process( object _entry )
		{
			// A non-EntryInfo argument makes this cast throw, so only null is skipped below.
			EntryInfo entry = (EntryInfo)_entry;
			if ( entry != null )
			{
				// handle any freezes on the entry
				SummarizeFreezes( entry );
				// check the last modified date
				base.Process( entry );
			}
		}

		private void SummarizeFreezes( EntryInfo entry )
		{
			// With no records management in the repository there are no freezes to look up, and
			// nothing is added.
			if ( !m_repo.HasRM )
				return;

			Dictionary<int, List<FrozenEntry>> frozenEntries;
			var freezes = Freeze.GetFreezes( entry.Id, entry.Session, out frozenEntries );

			foreach ( FreezeInfo freezeInfo in freezes )
			{
				int freezeId = freezeInfo.FreezeId;
				// Assumes GetFreezes returns at least one frozen entry for every freeze id it
				// lists; otherwise the indexer or First throws.
				FrozenEntry earliestFrozenEntry = frozenEntries[freezeId].OrderBy( fe => fe.FrozenDate ).First();

				string frozenFolderPath = null;
				// If the entry with the frozen folder is in its containment list...
				bool entryIsFrozenFolder = freezeInfo.EntryIds.Contains( entry.Id );
				// The path is looked up only for inheriting entries, which saves an entry open for
				// entries frozen directly.
				if ( !entryIsFrozenFolder )
				{ // Then it's an inheriting entry (E.g. a document inside the frozen folder.).
					using ( var frozenFolderEntry = m_repo.OpenEntries.GetEntry( earliestFrozenEntry.EntryId, Util.OpenOption.UseCached, Util.ShortcutOption.ReturnShortcut ) )
						frozenFolderPath = frozenFolderEntry.Name;
				}

				if ( !m_freezes.ContainsKey( freezeId ) )
				{
					m_freezes.Add( freezeId, new EntryFreezeInfoInternal()
					{
						id = freezeId,
						reason = freezeInfo.Reason,
						firstFreezeDate = earliestFrozenEntry.FrozenDate,
						multipleFreezeDates = false,
						isDirect = entryIsFrozenFolder,
						inheritedFrom = frozenFolderPath
					} );

					// MaxValue means no expected end date, so expectedDueDate stays unset in that
					// case.
					if ( freezeInfo.ExpectedEndDate != DateTime.MaxValue )
					{
						m_freezes[freezeId].expectedDueDate = freezeInfo.ExpectedEndDate;
					}
				}
				else
				{
					// Once an entry is frozen directly the freeze stays direct, and a direct
					// freeze drops any inherited-from path.
					m_freezes[freezeId].isDirect |= freezeInfo.EntryIds.Contains( entry.Id );
					if ( m_freezes[freezeId].isDirect )
						m_freezes[freezeId].inheritedFrom = null;

					// Only a differing earliest date can change the first date or mark the freeze
					// as having more than one date.
					if ( m_freezes[freezeId].firstFreezeDate != earliestFrozenEntry.FrozenDate )
					{
						// Figure out if this is the user's first freeze (for this reason), to decide what needs to change.
						if ( earliestFrozenEntry.FrozenDate < m_freezes[freezeId].firstFreezeDate ) // Then this one has the new first freeze date.
						{
							m_freezes[freezeId].firstFreezeDate = earliestFrozenEntry.FrozenDate;
							// The inherited path follows whichever entry holds the new earliest
							// date, unless the freeze is already direct.
							m_freezes[freezeId].inheritedFrom = m_freezes[freezeId].isDirect ? null : frozenFolderPath;
						}

						m_freezes[freezeId].multipleFreezeDates = true;
					}
				}
			}
		}

		public override void AddResult( PartialMetadataInfo info )
		{
			// Sort the freezes by their first freeze date, with ties ordered by reason.
			var freezesList = m_freezes.Values.ToList().OrderBy( x => x.reason ).OrderBy( x => x.firstFreezeDate );
			// Each freeze is converted using the session locale, so the dates are rendered for the
			// current user.
			freezeSummary.freezes = freezesList
				.Select( efii => new EntryFreezeInfo( efii, m_repo.SessionAdapter.GetSessionLocale() ) )
				.ToList();

			info.Set( MetadataSectionFlags.Freezes, freezeSummary );
		}

		public class FreezeSummary
		{
			public List<EntryFreezeInfo> freezes;

			public FreezeSummary()
			{
				freezes = new List<EntryFreezeInfo>();
			}
		}
	}
}
