/*
 * Answers records-management questions for web pages: which actions an object allows (close,
 * reopen, cutoff, transfer, accession, destroy, freeze) and what status, dates, locations and
 * retention details to show. Most entry points take an untyped properties object, test it against
 * the record-folder interface and then the record interface, and forward to RecordFolderHelper or
 * RecordHelper. Anything else gets a neutral default. The other entry points build an
 * IRecordPropertiesWrapper, which also accepts record series, so RecordPropertiesWrapperHelper
 * serves all three kinds. Every path shares the public static lookup factories.
 */
using System;
using System.Linq;
using System.Collections.Generic;

namespace Obnevio.WebAccess.Common
{
	#region Helper classes for records management.

	/// <summary>
	/// Every member here is static and holds no per-call state. The nested helper classes carry the
	/// per-kind logic. Callers pass folder, record or series properties typed as object, and type
	/// tests at each entry point choose which implementation answers.
	/// </summary>
	public class RecordManagementHelper
	{
		#region Static factory instances

		/// <summary>
		/// Shared lookup factory for freezes. These factory fields are public, static and writable,
		/// so assigning a different instance changes lookups for every caller in the process, not
		/// only the current request.
		/// </summary>
		public static Obnevio.RepositoryAccess.Records.IFreezeFactory freezeFactory = new Obnevio.RepositoryAccess.Records.FreezeFactory();

		/// <summary>
		/// Resolves location ids to location info; its Name is what the current-location and
		/// accession-location methods display.
		/// </summary>
		public static Obnevio.RepositoryAccess.Records.ILocationFactory locationFactory = new Obnevio.RepositoryAccess.Records.LocationFactory();

		/// <summary>
		/// Resolves disposition schedule ids. RecordPropertiesWrapper and
		/// RecordHelper.GetStatusString look up a record's active schedule through it.
		/// </summary>
		public static Obnevio.RepositoryAccess.Records.IDispositionScheduleFactory dispSchedFactory = new Obnevio.RepositoryAccess.Records.DispositionScheduleFactory();

		/// <summary>
		/// Resolves cutoff criterion ids, both for records that carry their own criterion and
		/// inside RecordPropertiesWrapper.GetCutoffCriterion.
		/// </summary>
		public static Obnevio.RepositoryAccess.Records.ICutoffCriterionFactory cutoffFactory = new Obnevio.RepositoryAccess.Records.CutoffCriterionFactory();

		/// <summary>
		/// Resolves event ids to event info; RecordPropertiesWrapperHelper.GetEventDates takes each
		/// event's display name from it.
		/// </summary>
		public static Obnevio.RepositoryAccess.Records.IEventFactory eventFactory = new Obnevio.RepositoryAccess.Records.EventFactory();

		#endregion

		#region Entry rights masks

		/// <summary>
		/// Single-bit mask (bit 15) ANDed with an entry's effective rights. The folder close and
		/// reopen checks pass only when this bit is set.
		/// </summary>
		private const int RelocatePageRight = 32768;

		/// <summary>
		/// Single-bit mask (bit 14) ANDed with effective rights by the event-date and
		/// alternate-retention permission checks. Folders test it on the folder entry and records
		/// test it on the record entry.
		/// </summary>
		private const int ExportToVolumeRight = 16384;

		#endregion

		#region Actions

		/// <summary>
		/// The folder interface is tested before the record interface, so an object that implements
		/// both is handled as a folder. A null or unrelated object fails both is-tests and gets
		/// false. Every two-way dispatcher below follows the same order and fallback pattern,
		/// differing only in the default it returns.
		/// </summary>
		public static bool AllowClose(object prop)
		{
			if (prop is Obnevio.RepositoryAccess.Records.IRecordFolderProperties)
			{
				return RecordFolderHelper.AllowClose(prop as Obnevio.RepositoryAccess.Records.IRecordFolderProperties);
			}
			else if (prop is Obnevio.RepositoryAccess.Records.IRecordProperties)
			{
				// RecordHelper.AllowClose returns false unconditionally, so closing is offered
				// only for folders.
				return RecordHelper.AllowClose(prop as Obnevio.RepositoryAccess.Records.IRecordProperties);
			}
			else
			{
				return false;
			}
		}

		/// <summary>
		/// As with closing, the record path always answers false, so reopening is available only
		/// for folders.
		/// </summary>
		public static bool AllowReopen(object prop)
		{
			if (prop is Obnevio.RepositoryAccess.Records.IRecordFolderProperties)
			{
				return RecordFolderHelper.AllowReopen(prop as Obnevio.RepositoryAccess.Records.IRecordFolderProperties);
			}
			else if (prop is Obnevio.RepositoryAccess.Records.IRecordProperties)
			{
				return RecordHelper.AllowReopen(prop as Obnevio.RepositoryAccess.Records.IRecordProperties);
			}
			return false;
		}

		/// <summary>
		/// The repository is only passed along. The helpers need it to resolve event names when
		/// they build the event date list that decides whether anything can be edited.
		/// </summary>
		public static bool AllowModifyEventDates(object prop, WARepository repo)
		{
			if (prop is Obnevio.RepositoryAccess.Records.IRecordFolderProperties)
			{
				return RecordFolderHelper.AllowModifyEventDates(prop as Obnevio.RepositoryAccess.Records.IRecordFolderProperties, repo);
			}
			else if (prop is Obnevio.RepositoryAccess.Records.IRecordProperties)
			{
				return RecordHelper.AllowModifyEventDates(prop as Obnevio.RepositoryAccess.Records.IRecordProperties, repo);
			}
			return false;
		}

		public static bool AllowCutoff(object prop)
		{
			if (prop is Obnevio.RepositoryAccess.Records.IRecordFolderProperties)
			{
				return RecordFolderHelper.AllowCutoff(prop as Obnevio.RepositoryAccess.Records.IRecordFolderProperties);
			}
			else if (prop is Obnevio.RepositoryAccess.Records.IRecordProperties)
			{
				return RecordHelper.AllowCutoff(prop as Obnevio.RepositoryAccess.Records.IRecordProperties);
			}
			return false;
		}

		/// <summary>
		/// Unlike the other dispatchers, this one reads repo.RepositoryOptions before forwarding. A
		/// null repo therefore throws NullReferenceException for folders and records, while
		/// unrelated objects still return false without touching repo.
		/// </summary>
		public static bool AllowUncutoff(object prop, WARepository repo)
		{
			if (prop is Obnevio.RepositoryAccess.Records.IRecordFolderProperties)
			{
				// The options carry the StrictRecordsRetention setting. When that setting is on,
				// uncutoff is refused whatever the other checks say.
				return RecordFolderHelper.AllowUncutoff(prop as Obnevio.RepositoryAccess.Records.IRecordFolderProperties, repo.RepositoryOptions);
			}
			else if (prop is Obnevio.RepositoryAccess.Records.IRecordProperties)
			{
				return RecordHelper.AllowUncutoff(prop as Obnevio.RepositoryAccess.Records.IRecordProperties, repo.RepositoryOptions);
			}
			return false;
		}

		/// <summary>
		/// A folder can also qualify when some of its records are eligible for transfer. A record
		/// qualifies only through its own cutoff state, its active schedule and its disposition
		/// state.
		/// </summary>
		public static bool AllowExportForTransfer(object prop)
		{
			if (prop is Obnevio.RepositoryAccess.Records.IRecordFolderProperties)
			{
				return RecordFolderHelper.AllowExportForTransfer(prop as Obnevio.RepositoryAccess.Records.IRecordFolderProperties);
			}
			else if (prop is Obnevio.RepositoryAccess.Records.IRecordProperties)
			{
				return RecordHelper.AllowExportForTransfer(prop as Obnevio.RepositoryAccess.Records.IRecordProperties);
			}
			return false;
		}

		/// <summary>
		/// Uses the same tests as export for transfer, except that an item whose disposition state
		/// is Partial is refused as well.
		/// </summary>
		public static bool AllowConfirmTransfer(object prop)
		{
			if (prop is Obnevio.RepositoryAccess.Records.IRecordFolderProperties)
			{
				return RecordFolderHelper.AllowConfirmTransfer(prop as Obnevio.RepositoryAccess.Records.IRecordFolderProperties);
			}
			else if (prop is Obnevio.RepositoryAccess.Records.IRecordProperties)
			{
				return RecordHelper.AllowConfirmTransfer(prop as Obnevio.RepositoryAccess.Records.IRecordProperties);
			}
			return false;
		}

		/// <summary>
		/// Destroy, export-for-accession and confirm-accession apply the same eligibility test
		/// within each helper. Only what the caller does afterwards differs between the three
		/// actions.
		/// </summary>
		public static bool AllowDestroy(object prop)
		{
			if (prop is Obnevio.RepositoryAccess.Records.IRecordFolderProperties)
			{
				return RecordFolderHelper.AllowDestroy(prop as Obnevio.RepositoryAccess.Records.IRecordFolderProperties);
			}
			else if (prop is Obnevio.RepositoryAccess.Records.IRecordProperties)
			{
				return RecordHelper.AllowDestroy(prop as Obnevio.RepositoryAccess.Records.IRecordProperties);
			}
			return false;
		}

		/// <summary>
		/// Same condition as AllowDestroy for both kinds of object.
		/// </summary>
		public static bool AllowExportForAccession(object prop)
		{
			if (prop is Obnevio.RepositoryAccess.Records.IRecordFolderProperties)
			{
				return RecordFolderHelper.AllowExportForAccession(prop as Obnevio.RepositoryAccess.Records.IRecordFolderProperties);
			}
			else if (prop is Obnevio.RepositoryAccess.Records.IRecordProperties)
			{
				return RecordHelper.AllowExportForAccession(prop as Obnevio.RepositoryAccess.Records.IRecordProperties);
			}
			return false;
		}

		/// <summary>
		/// Same condition as AllowDestroy for both kinds of object.
		/// </summary>
		public static bool AllowConfirmAccession(object prop)
		{
			if (prop is Obnevio.RepositoryAccess.Records.IRecordFolderProperties)
			{
				return RecordFolderHelper.AllowConfirmAccession(prop as Obnevio.RepositoryAccess.Records.IRecordFolderProperties);
			}
			else if (prop is Obnevio.RepositoryAccess.Records.IRecordProperties)
			{
				return RecordHelper.AllowConfirmAccession(prop as Obnevio.RepositoryAccess.Records.IRecordProperties);
			}
			return false;
		}

		/// <summary>
		/// Goes through the wrapper instead of the two-way dispatch, so record series are accepted
		/// too. GetRecordPropertiesWrapper throws ArgumentException for any other type, and that
		/// exception propagates out of this method.
		/// </summary>
		public static bool AllowFreeze(object prop, WARepository repo)
		{
			var iprop = RecordPropertiesWrapperHelper.GetRecordPropertiesWrapper(prop, repo);
			if (iprop == null)
				return false;
			// Freezing is allowed only when no freeze listed for the entry originated from the
			// entry itself.
			return RecordPropertiesWrapperHelper.AllowFreeze(iprop);
		}

		public static bool AllowUnfreeze(object prop, WARepository repo)
		{
			var iprop = RecordPropertiesWrapperHelper.GetRecordPropertiesWrapper(prop, repo);
			if (iprop == null)
				return false;
			// The complement of AllowFreeze for the same entry: true when at least one listed
			// freeze has this entry as its origin.
			return RecordPropertiesWrapperHelper.AllowUnfreeze(iprop);
		}

		#endregion

		#region Object properties

		/// <summary>
		/// Returns null when the cutoff criterion is calendar-based, and an empty list when there
		/// is no criterion. Otherwise it returns one item per criterion event, with Date null for
		/// events not yet set. A record that inherits its criterion reads the dates from its
		/// folder.
		/// </summary>
		public static List<EventDate> GetEventDates(object prop, WARepository repo)
		{
			var iprop = RecordPropertiesWrapperHelper.GetRecordPropertiesWrapper(prop, repo);
			if (iprop != null)
			{
				return RecordPropertiesWrapperHelper.GetEventDates(iprop);
			}
			return null;
		}

		/// <summary>
		/// Each kind works out its own status precedence. Unrecognised objects, null included,
		/// report Active rather than raising an error.
		/// </summary>
		public static RecordStatus GetStatus(object prop)
		{
			if (prop is Obnevio.RepositoryAccess.Records.IRecordFolderProperties)
			{
				return RecordFolderHelper.GetStatus(prop as Obnevio.RepositoryAccess.Records.IRecordFolderProperties);
			}
			else if (prop is Obnevio.RepositoryAccess.Records.IRecordProperties)
			{
				return RecordHelper.GetStatus(prop as Obnevio.RepositoryAccess.Records.IRecordProperties);
			}
			else
			{
				return RecordStatus.Active;
			}
		}

		/// <summary>
		/// The folder formatter needs the status passed in, so it is computed first through the
		/// dispatching GetStatus. Records compute their own status inside
		/// RecordHelper.GetStatusString. Unrecognised objects give an empty string.
		/// </summary>
		public static string GetStatusString(object prop)
		{
			if (prop is Obnevio.RepositoryAccess.Records.IRecordFolderProperties)
			{
				var rfprop = prop as Obnevio.RepositoryAccess.Records.IRecordFolderProperties;
				var status = GetStatus(prop);
				return RecordFolderHelper.GetStatusString(rfprop, status);
			}
			else if (prop is Obnevio.RepositoryAccess.Records.IRecordProperties)
			{
				return RecordHelper.GetStatusString(prop as Obnevio.RepositoryAccess.Records.IRecordProperties);
			}
			else
			{
				return String.Empty;
			}
		}

		/// <summary>
		/// Only folders produce text here. The record path always returns an empty string and
		/// ignores the locale.
		/// </summary>
		public static string CriticalEventDate(object prop, Obnevio.RepositoryAccess.ISessionLocale locale)
		{
			if (prop is Obnevio.RepositoryAccess.Records.IRecordFolderProperties)
			{
				return RecordFolderHelper.CriticalEventDate(prop as Obnevio.RepositoryAccess.Records.IRecordFolderProperties, locale);
			}
			else if (prop is Obnevio.RepositoryAccess.Records.IRecordProperties)
			{
				return RecordHelper.CriticalEventDate(prop as Obnevio.RepositoryAccess.Records.IRecordProperties);
			}
			else
			{
				return String.Empty;
			}
		}

		/// <summary>
		/// Returns an empty string for unrecognised objects and for items whose LocationId is zero
		/// or negative.
		/// </summary>
		public static string GetCurrentLocation(object prop)
		{
			if (prop is Obnevio.RepositoryAccess.Records.IRecordFolderProperties)
			{
				return RecordFolderHelper.GetCurrentLocation(prop as Obnevio.RepositoryAccess.Records.IRecordFolderProperties);
			}
			else if (prop is Obnevio.RepositoryAccess.Records.IRecordProperties)
			{
				return RecordHelper.GetCurrentLocation(prop as Obnevio.RepositoryAccess.Records.IRecordProperties);
			}
			return String.Empty;
		}

		/// <summary>
		/// Returns the raw stored value, or default(DateTime) for unrecognised objects. Throughout
		/// this file default(DateTime) is treated as "not set".
		/// </summary>
		public static System.DateTime GetCutoffDate(object prop)
		{
			if (prop is Obnevio.RepositoryAccess.Records.IRecordFolderProperties)
			{
				return (prop as Obnevio.RepositoryAccess.Records.IRecordFolderProperties).CutoffDate;
			}
			else if (prop is Obnevio.RepositoryAccess.Records.IRecordProperties)
			{
				return (prop as Obnevio.RepositoryAccess.Records.IRecordProperties).CutoffDate;
			}
			return new DateTime();
		}

		/// <summary>
		/// Returns the raw eligibility date, or default(DateTime) for unrecognised objects; callers
		/// compare against that default to detect "no date".
		/// </summary>
		public static System.DateTime GetCutoffEligibilityDate(object prop)
		{
			if (prop is Obnevio.RepositoryAccess.Records.IRecordFolderProperties)
			{
				return (prop as Obnevio.RepositoryAccess.Records.IRecordFolderProperties).CutoffEligibility;
			}
			else if (prop is Obnevio.RepositoryAccess.Records.IRecordProperties)
			{
				return (prop as Obnevio.RepositoryAccess.Records.IRecordProperties).CutoffEligibility;
			}
			return new DateTime();
		}

		/// <summary>
		/// Formatted counterpart of GetCutoffEligibilityDate. An unset date (default DateTime)
		/// gives an empty string; otherwise the result is the locale-formatted text up to its first
		/// space.
		/// </summary>
		public static string GetCutoffEligDate(object prop, Obnevio.RepositoryAccess.ISessionLocale locale)
		{
			if (prop is Obnevio.RepositoryAccess.Records.IRecordFolderProperties)
			{
				return RecordFolderHelper.GetCutoffEligDate(prop as Obnevio.RepositoryAccess.Records.IRecordFolderProperties, locale);
			}
			else if (prop is Obnevio.RepositoryAccess.Records.IRecordProperties)
			{
				return RecordHelper.GetCutoffEligDate(prop as Obnevio.RepositoryAccess.Records.IRecordProperties, locale);
			}
			return String.Empty;
		}

		/// <summary>
		/// Folders delegate to their own GetCutoffCriterion. A record returns null when its
		/// criterion is inherited or its criterion id is 0, so only a criterion the record defines
		/// itself is reported. Otherwise the criterion is looked up through cutoffFactory with the
		/// record's session.
		/// </summary>
		public static Obnevio.RepositoryAccess.Records.ICutoffCriterionInfo GetCutoffCriterion(object prop)
		{
			if (prop is Obnevio.RepositoryAccess.Records.IRecordFolderProperties)
			{
				return (prop as Obnevio.RepositoryAccess.Records.IRecordFolderProperties).GetCutoffCriterion();
			}
			else if (prop is Obnevio.RepositoryAccess.Records.IRecordProperties)
			{
				var rp = (prop as Obnevio.RepositoryAccess.Records.IRecordProperties);
				if (rp.IsCutoffCriterionInherited || rp.CutoffCriterionId == 0)
				{
					return null;
				}
				else
				{
					return cutoffFactory.GetInfo(rp.CutoffCriterionId, rp.Session);
				}
			}
			return null;
		}

		/// <summary>
		/// Returns the raw final disposition eligibility date, or default(DateTime) when the object
		/// is neither a folder nor a record.
		/// </summary>
		public static System.DateTime GetFinalDispositionEligibilityDate(object prop)
		{
			if (prop is Obnevio.RepositoryAccess.Records.IRecordFolderProperties)
			{
				return (prop as Obnevio.RepositoryAccess.Records.IRecordFolderProperties).FinalDispositionEligibility;
			}
			else if (prop is Obnevio.RepositoryAccess.Records.IRecordProperties)
			{
				return (prop as Obnevio.RepositoryAccess.Records.IRecordProperties).FinalDispositionEligibility;
			}
			return new DateTime();
		}

		/// <summary>
		/// Returns an empty string for an unset date; otherwise the date part of the
		/// locale-formatted value.
		/// </summary>
		public static string GetFinalDispEligDate(object prop, Obnevio.RepositoryAccess.ISessionLocale locale)
		{
			if (prop is Obnevio.RepositoryAccess.Records.IRecordFolderProperties)
			{
				return RecordFolderHelper.GetFinalDispEligDate(prop as Obnevio.RepositoryAccess.Records.IRecordFolderProperties, locale);
			}
			else if (prop is Obnevio.RepositoryAccess.Records.IRecordProperties)
			{
				return RecordHelper.GetFinalDispEligDate(prop as Obnevio.RepositoryAccess.Records.IRecordProperties, locale);
			}
			return String.Empty;
		}

		/// <summary>
		/// Result is null unless the disposition state is Confirmed or Partial; see
		/// RecordPropertiesWrapperHelper.GetFinalDispositionDate for how the label is chosen.
		/// </summary>
		public static DispositionDate GetFinalDispositionDate(object prop, WARepository repo)
		{
			var iprop = RecordPropertiesWrapperHelper.GetRecordPropertiesWrapper(prop, repo);
			if (iprop != null)
			{
				return RecordPropertiesWrapperHelper.GetFinalDispositionDate(iprop);
			}
			return null;
		}

		/// <summary>
		/// Gives Indeterminate for items without an active schedule, and for every record series,
		/// because the series wrapper reports schedule id 0.
		/// </summary>
		public static Obnevio.RepositoryAccess.Records.DispositionType GetFinalDispositionType(object prop, WARepository repo)
		{
			var iprop = RecordPropertiesWrapperHelper.GetRecordPropertiesWrapper(prop, repo);
			if (iprop != null)
			{
				return RecordPropertiesWrapperHelper.GetFinalDispositionType(iprop);
			}
			return Obnevio.RepositoryAccess.Records.DispositionType.Indeterminate;
		}

		/// <summary>
		/// Both helpers return an empty string when LocationId is not positive. Both also log a
		/// failed location lookup and return an empty string instead of throwing.
		/// </summary>
		public static string GetCurrentTransferLocation(object prop)
		{
			if (prop is Obnevio.RepositoryAccess.Records.IRecordFolderProperties)
			{
				return RecordFolderHelper.GetCurrentTransferLocation(prop as Obnevio.RepositoryAccess.Records.IRecordFolderProperties);
			}
			else if (prop is Obnevio.RepositoryAccess.Records.IRecordProperties)
			{
				return RecordHelper.GetCurrentTransferLocation(prop as Obnevio.RepositoryAccess.Records.IRecordProperties);
			}
			return String.Empty;
		}

		/// <summary>
		/// The text comes from the active schedule's transfer whose location matches the item's
		/// current location. Any failure while finding it is logged and becomes an empty string.
		/// </summary>
		public static string GetCurrentTransferInstruction(object prop)
		{
			if (prop is Obnevio.RepositoryAccess.Records.IRecordFolderProperties)
			{
				return RecordFolderHelper.GetCurrentTransferInstruction(prop as Obnevio.RepositoryAccess.Records.IRecordFolderProperties);
			}
			else if (prop is Obnevio.RepositoryAccess.Records.IRecordProperties)
			{
				return RecordHelper.GetCurrentTransferInstruction(prop as Obnevio.RepositoryAccess.Records.IRecordProperties);
			}
			return String.Empty;
		}

		/// <summary>
		/// Returns the name of the active schedule's final location, or an empty string when no
		/// schedule is active or no final location is set.
		/// </summary>
		public static string GetAccessionLocation(object prop, WARepository repo)
		{
			var iprop = RecordPropertiesWrapperHelper.GetRecordPropertiesWrapper(prop, repo);
			if (iprop != null)
			{
				return RecordPropertiesWrapperHelper.GetAccessionLocation(iprop);
			}
			return String.Empty;
		}

		/// <summary>
		/// currentTransferLocation receives the schedule transfer whose location equals the item's
		/// current LocationId. It is null when nothing matches, no schedule is active, or building
		/// the list fails.
		/// </summary>
		public static List<TransferLocation> GetTransferLocations(object prop, WARepository repo, Obnevio.RepositoryAccess.ISessionLocale locale, out TransferLocation currentTransferLocation)
		{
			var iprop = RecordPropertiesWrapperHelper.GetRecordPropertiesWrapper(prop, repo);
			if (iprop != null)
			{
				return RecordPropertiesWrapperHelper.GetTransferLocations(iprop, locale, out currentTransferLocation);
			}
			currentTransferLocation = null;
			return new List<TransferLocation>();
		}

		/// <summary>
		/// Computes projected dates from projectedDate rather than from the stored cutoff
		/// eligibility date. The current-location output is not needed for a projection and is
		/// discarded.
		/// </summary>
		public static List<TransferLocation> GetProjectedTransferLocations(object prop, WARepository repo, DateTime projectedDate, Obnevio.RepositoryAccess.ISessionLocale locale)
		{
			var iprop = RecordPropertiesWrapperHelper.GetRecordPropertiesWrapper(prop, repo);
			if (iprop != null)
			{
				TransferLocation ignoreMe;
				return RecordPropertiesWrapperHelper.GetTransferLocations(iprop, projectedDate, locale, out ignoreMe);
			}
			return new List<TransferLocation>();
		}

		/// <summary>
		/// True when the active schedule has an alternate schedule, or when the item names a
		/// schedule of its own through DispositionScheduleId.
		/// </summary>
		public static bool ShowAltRetentionSection(object prop)
		{
			if (prop is Obnevio.RepositoryAccess.Records.IRecordFolderProperties)
			{
				return RecordFolderHelper.ShowAltRetentionSection(prop as Obnevio.RepositoryAccess.Records.IRecordFolderProperties);
			}
			else if (prop is Obnevio.RepositoryAccess.Records.IRecordProperties)
			{
				return RecordHelper.ShowAltRetentionSection(prop as Obnevio.RepositoryAccess.Records.IRecordProperties);
			}
			return false;
		}

		/// <summary>
		/// Visible only for EventBased, EventBasedNoRecurring and CalendarOrEventBased criteria. A
		/// record must also own its criterion rather than inherit it.
		/// </summary>
		public static bool ShowSetEventDate(object prop)
		{
			if (prop is Obnevio.RepositoryAccess.Records.IRecordFolderProperties)
			{
				return RecordFolderHelper.ShowSetEventDate(prop as Obnevio.RepositoryAccess.Records.IRecordFolderProperties);
			}
			else if (prop is Obnevio.RepositoryAccess.Records.IRecordProperties)
			{
				return RecordHelper.ShowSetEventDate(prop as Obnevio.RepositoryAccess.Records.IRecordProperties);
			}
			return false;
		}

		/// <summary>
		/// True when the active schedule lists at least one transfer.
		/// </summary>
		public static bool ShowRetentionTransfer(object prop)
		{
			if (prop is Obnevio.RepositoryAccess.Records.IRecordFolderProperties)
			{
				return RecordFolderHelper.ShowRetentionTransfer(prop as Obnevio.RepositoryAccess.Records.IRecordFolderProperties);
			}
			else if (prop is Obnevio.RepositoryAccess.Records.IRecordProperties)
			{
				return RecordHelper.ShowRetentionTransfer(prop as Obnevio.RepositoryAccess.Records.IRecordProperties);
			}
			return false;
		}

		/// <summary>
		/// True only when the active schedule's final disposition is Accession.
		/// </summary>
		public static bool ShowRetentionAccession(object prop)
		{
			if (prop is Obnevio.RepositoryAccess.Records.IRecordFolderProperties)
			{
				return RecordFolderHelper.ShowRetentionAccession(prop as Obnevio.RepositoryAccess.Records.IRecordFolderProperties);
			}
			else if (prop is Obnevio.RepositoryAccess.Records.IRecordProperties)
			{
				return RecordHelper.ShowRetentionAccession(prop as Obnevio.RepositoryAccess.Records.IRecordProperties);
			}
			return false;
		}

		/// <summary>
		/// True only when the active schedule's final disposition is Destroy.
		/// </summary>
		public static bool ShowRetentionDestroy(object prop)
		{
			if (prop is Obnevio.RepositoryAccess.Records.IRecordFolderProperties)
			{
				return RecordFolderHelper.ShowRetentionDestroy(prop as Obnevio.RepositoryAccess.Records.IRecordFolderProperties);
			}
			else if (prop is Obnevio.RepositoryAccess.Records.IRecordProperties)
			{
				return RecordHelper.ShowRetentionDestroy(prop as Obnevio.RepositoryAccess.Records.IRecordProperties);
			}
			return false;
		}

		/// <summary>
		/// Returns null unless the chosen schedule has a positive alternate-schedule trigger event
		/// id.
		/// </summary>
		public static EventDate GetAltRetentionEvent(object prop, WARepository repo)
		{
			if (prop is Obnevio.RepositoryAccess.Records.IRecordFolderProperties)
			{
				return RecordFolderHelper.GetAltRetentionEvent(prop as Obnevio.RepositoryAccess.Records.IRecordFolderProperties, repo);
			}
			else if (prop is Obnevio.RepositoryAccess.Records.IRecordProperties)
			{
				return RecordHelper.GetAltRetentionEvent(prop as Obnevio.RepositoryAccess.Records.IRecordProperties, repo);
			}
			return null;
		}

		/// <summary>
		/// Returns the date part of the trigger date, or an empty string when the trigger date
		/// equals DateTime.MinValue.
		/// </summary>
		public static string GetAltEventDateString(object prop, Obnevio.RepositoryAccess.ISessionLocale locale)
		{
			if (prop is Obnevio.RepositoryAccess.Records.IRecordFolderProperties)
			{
				return RecordFolderHelper.GetAltEventDateString(prop as Obnevio.RepositoryAccess.Records.IRecordFolderProperties, locale);
			}
			else if (prop is Obnevio.RepositoryAccess.Records.IRecordProperties)
			{
				return RecordHelper.GetAltEventDateString(prop as Obnevio.RepositoryAccess.Records.IRecordProperties, locale);
			}
			return String.Empty;
		}

		/// <summary>
		/// Requires the ExportToVolumeRight bit plus either an alternate schedule on the active
		/// schedule or a schedule named directly by the item.
		/// </summary>
		public static bool AllowAltRetentionSetEvent(object prop)
		{
			if (prop is Obnevio.RepositoryAccess.Records.IRecordFolderProperties)
			{
				return RecordFolderHelper.AllowAltRetentionSetEvent(prop as Obnevio.RepositoryAccess.Records.IRecordFolderProperties);
			}
			else if (prop is Obnevio.RepositoryAccess.Records.IRecordProperties)
			{
				return RecordHelper.AllowAltRetentionSetEvent(prop as Obnevio.RepositoryAccess.Records.IRecordProperties);
			}
			return false;
		}

		/// <summary>
		/// Unsetting needs everything that setting needs, plus a trigger date that is already
		/// recorded.
		/// </summary>
		public static bool AllowAltRetentionUnsetEvent(object prop, Obnevio.RepositoryAccess.ISessionLocale locale)
		{
			if (prop is Obnevio.RepositoryAccess.Records.IRecordFolderProperties)
			{
				return RecordFolderHelper.AllowAltRetentionUnsetEvent(prop as Obnevio.RepositoryAccess.Records.IRecordFolderProperties, locale);
			}
			else if (prop is Obnevio.RepositoryAccess.Records.IRecordProperties)
			{
				return RecordHelper.AllowAltRetentionUnsetEvent(prop as Obnevio.RepositoryAccess.Records.IRecordProperties, locale);
			}
			return false;
		}

		/// <summary>
		/// For a record, the closed flag is read from its containing folder. If that lookup fails,
		/// the record reports not closed.
		/// </summary>
		public static bool IsClosed(object prop)
		{
			if (prop is Obnevio.RepositoryAccess.Records.IRecordFolderProperties)
			{
				return RecordFolderHelper.IsClosed(prop as Obnevio.RepositoryAccess.Records.IRecordFolderProperties);
			}
			else if (prop is Obnevio.RepositoryAccess.Records.IRecordProperties)
			{
				return RecordHelper.IsClosed(prop as Obnevio.RepositoryAccess.Records.IRecordProperties);
			}
			return false;
		}

		/// <summary>
		/// Each kind reads its own IsCutoff flag; a record does not consult its folder here.
		/// </summary>
		public static bool IsCutoff(object prop)
		{
			if (prop is Obnevio.RepositoryAccess.Records.IRecordFolderProperties)
			{
				return RecordFolderHelper.IsCutoff(prop as Obnevio.RepositoryAccess.Records.IRecordFolderProperties);
			}
			else if (prop is Obnevio.RepositoryAccess.Records.IRecordProperties)
			{
				return RecordHelper.IsCutoff(prop as Obnevio.RepositoryAccess.Records.IRecordProperties);
			}
			return false;
		}

		/// <summary>
		/// Vital means a nonzero review cycle id or review interval. A record takes these values
		/// from its folder and reports false if the folder cannot be read.
		/// </summary>
		public static bool IsVitalRecord(object prop)
		{
			if (prop is Obnevio.RepositoryAccess.Records.IRecordFolderProperties)
			{
				return RecordFolderHelper.IsVitalRecord(prop as Obnevio.RepositoryAccess.Records.IRecordFolderProperties);
			}
			else if (prop is Obnevio.RepositoryAccess.Records.IRecordProperties)
			{
				return RecordHelper.IsVitalRecord(prop as Obnevio.RepositoryAccess.Records.IRecordProperties);
			}
			return false;
		}

		/// <summary>
		/// Returns 0 when no schedule is active. Record series always give 0.
		/// </summary>
		public static int GetActiveDispositionScheduleId(object prop, WARepository repo)
		{
			var iprop = RecordPropertiesWrapperHelper.GetRecordPropertiesWrapper(prop, repo);
			if (iprop != null)
			{
				return iprop.ActiveDispositionScheduleId;
			}
			return 0;
		}

		/// <summary>
		/// True only when the active schedule's disposition action is RetainMetaData; no active
		/// schedule gives false.
		/// </summary>
		public static bool RetainMetadataAtDisposition(object prop)
		{
			if (prop is Obnevio.RepositoryAccess.Records.IRecordFolderProperties)
			{
				return RecordFolderHelper.RetainMetadataAtDisposition(prop as Obnevio.RepositoryAccess.Records.IRecordFolderProperties);
			}
			else if (prop is Obnevio.RepositoryAccess.Records.IRecordProperties)
			{
				return RecordHelper.RetainMetadataAtDisposition(prop as Obnevio.RepositoryAccess.Records.IRecordProperties);
			}
			return false;
		}

		#endregion

		#region Miscellaneous static methods

		/// <summary>
		/// Helper method for reading the StrictRecordsRetention Server Core Option.
		/// </summary>
		public static bool StrictRecordsRetention(Obnevio.RepositoryAccess.IRepositoryOptions options)
		{
			// Matching is exact and case-sensitive. "T", "true" and "1" turn the option on; a
			// missing key, or text such as "True" or "yes", leaves it off.
			string ret;
			if (options.TryGetValue("StrictRecordsRetention", out ret))
			{
				if (ret == "T" || ret == "true" || ret == "1")
					return true;
			}
			return false;
		}

		/// <summary>
		/// Helper method for converting a retention instructions enum into a user-friendly string.
		/// </summary>
		public static string GetRetentionInstructionsString(Obnevio.RepositoryAccess.Records.RetentionInstructions ri)
		{
			// Indeterminate, and any value not listed, map to an empty string. The other values
			// are localised through the string table.
			string s = String.Empty;
			switch (ri)
			{
				case Obnevio.RepositoryAccess.Records.RetentionInstructions.DestroyRecords: s = Obnevio.WebAccess.Resources.StringTable.GetString("DESTROY_RECORDS"); break;
				case Obnevio.RepositoryAccess.Records.RetentionInstructions.RetainMetaData: s = Obnevio.WebAccess.Resources.StringTable.GetString("RETAIN_METADATA"); break;
				case Obnevio.RepositoryAccess.Records.RetentionInstructions.Indeterminate: s = String.Empty; break;
				case Obnevio.RepositoryAccess.Records.RetentionInstructions.RetainAllData: s = Obnevio.WebAccess.Resources.StringTable.GetString("RETAIN_ALL_DATA"); break;
			}
			return s;
		}

		/// <summary>
		/// Gets the properties of the record folder holding the record, otherwise returns null.
		/// </summary>
		/// <param name="rp">The Record's properties</param>
		/// <returns>The folder's properties or null if it doesn't exist</returns>
		public static Obnevio.RepositoryAccess.Records.IRecordFolderProperties TryGetRecordFolderProperties(
			Obnevio.RepositoryAccess.Records.IRecordProperties rp)
		{
			// Any failure while reaching the folder or reading its properties, such as a record
			// that has no folder, is swallowed and reported as null, so callers need only a null
			// check.
			try
			{
				return rp.GetRecordFolderInfo().GetRFProperties();
			}
			catch (Exception) { };
			return null;
		}
		#endregion

		#region Internal classes

		#region IRecordPropertiesWrapper

		/// <summary>
		/// Provides encapsulated access to record folder 
		/// and record properties.
		/// </summary>
		public interface IRecordPropertiesWrapper
		{
			/// <summary>
			/// Id of the schedule currently governing the item. A value of 0 or less means none,
			/// and several wrapper helpers return early in that case.
			/// </summary>
			int ActiveDispositionScheduleId { get; }
			DateTime CutoffEligibility { get; }
			DateTime DispositionConfirmationDate { get; }
			Obnevio.RepositoryAccess.Records.DispositionState DispositionState { get; }
			/// <summary>
			/// Entry whose freezes are counted and whose transfer dates are calculated.
			/// </summary>
			int EntryId { get; }
			/// <summary>
			/// For a record, its containing folder. For a folder wrapper, the folder entry itself.
			/// For a series, null.
			/// </summary>
			Obnevio.RepositoryAccess.IFolderInfo RecordFolder { get; }
			/// <summary>
			/// Compared with each schedule transfer's LocationId to pick out the current transfer
			/// location.
			/// </summary>
			int LocationId { get; }
			WARepository Repository { get; }
			/// <summary>
			/// Recorded transfers for the item, which GetTransferLocations indexes by TransferId.
			/// The series wrapper returns null.
			/// </summary>
			Obnevio.RepositoryAccess.Records.TransferDate[] TransferDates { get; }

			Obnevio.RepositoryAccess.Records.IDispositionScheduleInfo GetActiveDispositionSchedule();
			/// <summary>
			/// The folder and record wrappers may both return null; callers treat null as "no
			/// criterion".
			/// </summary>
			Obnevio.RepositoryAccess.Records.ICutoffCriterionInfo GetCutoffCriterion();
			/// <summary>
			/// Returns whether a date is set for the event, with the date in the out parameter.
			/// </summary>
			bool GetEventDate(int eventId, out DateTime date);
		}

		#endregion

		#region Wrapper implementations

		/// <summary>
		/// Provides encapsulated access to record properties.
		/// </summary>
		internal class RecordPropertiesWrapper : IRecordPropertiesWrapper
		{
			/// <summary>
			/// The record's own properties; most wrapper members read straight through to it.
			/// </summary>
			private Obnevio.RepositoryAccess.Records.IRecordProperties m_prop;
			/// <summary>
			/// Filled by RecordFolder on first use and reused afterwards.
			/// </summary>
			private Obnevio.RepositoryAccess.IFolderInfo m_recordFolder;
			private WARepository m_repo;

			/// <summary>
			/// Neither argument is checked. A null prop fails on the first member access, not here.
			/// </summary>
			public RecordPropertiesWrapper(Obnevio.RepositoryAccess.Records.IRecordProperties prop, WARepository repo)
			{
				m_prop = prop;
				m_repo = repo;
			}

			#region IRecordPropertiesWrapper Members

			public int ActiveDispositionScheduleId { get { return m_prop.ActiveDispositionScheduleId; } }

			public DateTime CutoffEligibility { get { return m_prop.CutoffEligibility; } }

			public DateTime DispositionConfirmationDate { get { return m_prop.DispositionConfirmationDate; } }

			public Obnevio.RepositoryAccess.Records.DispositionState DispositionState { get { return m_prop.DispositionState; } }
			public int EntryId { get { return m_prop.EntryId; } }

			/// <summary>
			/// Fetched on first access and then cached. A null result leaves the field null, so the
			/// next access fetches again.
			/// </summary>
			public Obnevio.RepositoryAccess.IFolderInfo RecordFolder 
			{ 
				get
				{
					if (m_recordFolder == null)
						m_recordFolder = m_prop.GetRecordFolderInfo();
					return m_recordFolder;
				} 
			}

			public int LocationId { get { return m_prop.LocationId; } }

			public WARepository Repository { get { return m_repo; } }

			public Obnevio.RepositoryAccess.Records.TransferDate[] TransferDates { get { return m_prop.TransferDates; } }

			/// <summary>
			/// An id of 0 or less short-circuits to null without a factory lookup.
			/// </summary>
			public Obnevio.RepositoryAccess.Records.IDispositionScheduleInfo GetActiveDispositionSchedule()
			{
				if (m_prop.ActiveDispositionScheduleId <= 0)
					return null;
				return RecordManagementHelper.dispSchedFactory.GetInfo(m_prop.ActiveDispositionScheduleId, m_prop.Session);
			}

			/// <summary>
			/// Any exception from the lookup, for example with an id the factory cannot resolve,
			/// becomes null. GetEventDates then treats the record as having no criterion and
			/// returns an empty list.
			/// </summary>
			public Obnevio.RepositoryAccess.Records.ICutoffCriterionInfo GetCutoffCriterion()
			{
				try
				{
					return RecordManagementHelper.cutoffFactory.GetInfo(m_prop.CutoffCriterionId, m_prop.Session);
				}
				catch
				{
					return null;
				}
			}
			
			/// <summary>
			/// When the record inherits its cutoff criterion, event dates come from the containing
			/// folder's properties, so the record reports the same dates its folder uses. Otherwise
			/// the record's own stored dates are read.
			/// </summary>
			public bool GetEventDate(int eventId, out DateTime date)
			{
				if (m_prop.IsCutoffCriterionInherited)
				{
					return this.RecordFolder.GetRFProperties().GetEventDate(eventId, out date); 
				}
				else
				{
					return m_prop.GetEventDate(eventId, out date);
				}
			}

			#endregion
		}

		/// <summary>
		/// Provides encapsulated access to record folder properties.
		/// </summary>
		internal class RecordFolderPropertiesWrapper : IRecordPropertiesWrapper
		{
			/// <summary>
			/// Folder properties; every member delegates to it without extra logic.
			/// </summary>
			private Obnevio.RepositoryAccess.Records.IRecordFolderProperties m_prop;
			private WARepository m_repo;

			/// <summary>
			/// Wraps folder properties with no extra logic. Schedule, criterion and event-date
			/// calls go directly to the folder's own implementations.
			/// </summary>
			public RecordFolderPropertiesWrapper(Obnevio.RepositoryAccess.Records.IRecordFolderProperties prop, WARepository repo)
			{
				m_prop = prop;
				m_repo = repo;
			}

			#region IRecordPropertiesWrapper Members

			public int ActiveDispositionScheduleId { get { return m_prop.ActiveDispositionScheduleId; } }

			public DateTime CutoffEligibility { get { return m_prop.CutoffEligibility; } }

			public DateTime DispositionConfirmationDate { get { return m_prop.DispositionConfirmationDate; } }

			public Obnevio.RepositoryAccess.Records.DispositionState DispositionState { get { return m_prop.DispositionState; } }
			public int EntryId { get { return m_prop.EntryId; } }

			/// <summary>
			/// The folder's own entry info, which the folder permission checks also read rights
			/// from.
			/// </summary>
			public Obnevio.RepositoryAccess.IFolderInfo RecordFolder { get { return m_prop.RecordFolder; } }

			public int LocationId { get { return m_prop.LocationId; } }

			public WARepository Repository { get { return m_repo; } }

			public Obnevio.RepositoryAccess.Records.TransferDate[] TransferDates { get { return m_prop.TransferDates; } }

			public Obnevio.RepositoryAccess.Records.IDispositionScheduleInfo GetActiveDispositionSchedule()
			{
				return m_prop.GetActiveDispositionSchedule();
			}

			public Obnevio.RepositoryAccess.Records.ICutoffCriterionInfo GetCutoffCriterion()
			{
				return m_prop.GetCutoffCriterion();
			}

			public bool GetEventDate(int eventId, out DateTime date)
			{
				return m_prop.GetEventDate(eventId, out date);
			}

			#endregion
		}

		/// <summary>
		/// Provides encapsulated access to record series properties.
		/// </summary>
		internal class RecordSeriesPropertiesWrapper : IRecordPropertiesWrapper
		{
			/// <summary>
			/// Series properties; only EntryId is read from it.
			/// </summary>
			private Obnevio.RepositoryAccess.Records.IRecordSeriesProperties m_prop;
			private WARepository m_repo;

			/// <summary>
			/// A series has no schedule, location, criterion or transfer state here, so every
			/// member returns a neutral value. Schedule id 0 makes the wrapper helpers return their
			/// empty results early.
			/// </summary>
			public RecordSeriesPropertiesWrapper(Obnevio.RepositoryAccess.Records.IRecordSeriesProperties prop, WARepository repo)
			{
				m_prop = prop;
				m_repo = repo;
			}

			#region IRecordPropertiesWrapper Members

			public int ActiveDispositionScheduleId { get { return 0; } }

			public DateTime CutoffEligibility { get { return new DateTime(); } }

			public DateTime DispositionConfirmationDate { get { return new DateTime(); } }

			public Obnevio.RepositoryAccess.Records.DispositionState DispositionState { get { return Obnevio.RepositoryAccess.Records.DispositionState.Indeterminate; } }
			public int EntryId { get { return m_prop.EntryId; } }

			/// <summary>
			/// Null, because a series has no containing record folder.
			/// </summary>
			public Obnevio.RepositoryAccess.IFolderInfo RecordFolder { get { return null; } }

			public int LocationId { get { return 0; } }

			public WARepository Repository { get { return m_repo; } }

			/// <summary>
			/// Returns null rather than an empty array. GetTransferLocations never reaches it for a
			/// series, because the schedule-id check fails first.
			/// </summary>
			public Obnevio.RepositoryAccess.Records.TransferDate[] TransferDates { get { return null; } }

			public Obnevio.RepositoryAccess.Records.IDispositionScheduleInfo GetActiveDispositionSchedule()
			{
				return null;
			}

			public Obnevio.RepositoryAccess.Records.ICutoffCriterionInfo GetCutoffCriterion()
			{
				return null;
			}

			/// <summary>
			/// Reports every event as unset and outputs the default DateTime.
			/// </summary>
			public bool GetEventDate(int eventId, out DateTime date)
			{
				date = new DateTime();
				return false;
			}

			#endregion
		}

		#endregion

		/// <summary>
		/// Encapsulated methods for record folder record properties.
		/// IMPORTANT NOTE:
		/// when performing actions (Cutoff, Export For Transfer, etc) 
		/// it is important that we perform the action in same context 
		/// as the source data.  For example, if what is being 
		/// displayed is on a record folder properties, we must perform
		/// the action *on* that record folder's properties.  Performing
		/// the action against the record may have unintended side effects 
		/// since the record folder may not recognize the change.  This 
		/// is because the properties on a record may have either overridden
		/// them (i.e. defined an event date even though the record folder is 
		/// set to inherit) or inherited them 
		/// (i.e. The record folder may specify event dates but the
		/// record will read them from its parent).
		/// </summary>
		internal static class RecordFolderHelper
		{
			#region Actions

			/// <summary>
			/// Requires the folder to be open, to have no freezes listed for its entry, and to have
			/// the RelocatePageRight bit in the folder's effective rights. Example: rights 49152
			/// has bits 15 and 14 set, so 49152 &amp; 32768 equals 32768 and the rights test
			/// passes; rights 16384 gives 0 and fails.
			/// </summary>
			public static bool AllowClose(Obnevio.RepositoryAccess.Records.IRecordFolderProperties prop)
			{
				bool hasRMPriv = ((int)prop.RecordFolder.GetEffectiveRights() & RelocatePageRight) ==
					RelocatePageRight;

				return !prop.IsClosed && RecordManagementHelper.freezeFactory.GetFreezes(prop.EntryId, prop.Session).Count == 0 &&
					hasRMPriv;
			}

			public static bool AllowReopen(Obnevio.RepositoryAccess.Records.IRecordFolderProperties prop)
			{
				// For event-based criteria, reopening is blocked once a critical event date is
				// recorded. A default DateTime stands for "no date", so a folder with no critical
				// event date can still reopen.
				var co = prop.GetCutoffCriterion();
				if (co != null)
				{
					if (co.RetentionType == Obnevio.RepositoryAccess.Records.RetentionType.EventBased ||
						co.RetentionType == Obnevio.RepositoryAccess.Records.RetentionType.EventBasedNoRecurring)
					{
						if (prop.CriticalEventDate != new DateTime())
						{
							return false;
						}
					}
				}

				bool hasRMPriv = ((int)prop.RecordFolder.GetEffectiveRights() & RelocatePageRight) ==
					RelocatePageRight;

				// Beyond that rule, the folder must be closed, not cut off and free of freezes,
				// and the user must hold the RelocatePageRight bit on the folder.
				return prop.IsClosed && !prop.IsCutoff && RecordManagementHelper.freezeFactory.GetFreezes(prop.EntryId, prop.Session).Count == 0 &&
					hasRMPriv;
			}

			public static bool AllowModifyEventDates(Obnevio.RepositoryAccess.Records.IRecordFolderProperties prop, WARepository repo)
			{
				// A null criterion skips the type test. Any criterion other than the three
				// event-bearing types rules out editing.
				var co = prop.GetCutoffCriterion();
				if (co != null)
				{
					if (co.RetentionType != Obnevio.RepositoryAccess.Records.RetentionType.EventBased &&
						co.RetentionType != Obnevio.RepositoryAccess.Records.RetentionType.EventBasedNoRecurring &&
						co.RetentionType != Obnevio.RepositoryAccess.Records.RetentionType.CalendarOrEventBased)
					{
						return false;
					}
				}

				// Event dates of a cut-off folder cannot be edited.
				if (prop.IsCutoff)
				{
					return false;
				}

				// Any freeze on the folder's entry blocks editing.
				if (Obnevio.RepositoryAccess.Records.Freeze.GetFreezes(prop.EntryId, prop.Session).Count > 0)
				{
					return false;
				}

				// Calendar criteria give null and criteria without events give an empty list;
				// either way there is nothing to edit.
				var eventDates = GetEventDates(prop, repo);
				if (eventDates == null || eventDates.Count == 0)
				{
					return false;
				}

				// The final permission is the ExportToVolumeRight bit on the folder's effective
				// rights, not the session-wide privilege used by the cutoff and disposition
				// checks.
				bool hasRMPriv = ((int)prop.RecordFolder.GetEffectiveRights() & ExportToVolumeRight) ==
					ExportToVolumeRight;

				return hasRMPriv;
			}

			public static bool AllowCutoff(Obnevio.RepositoryAccess.Records.IRecordFolderProperties prop)
			{
				// The cutoff, uncutoff, transfer and disposition checks use the session-wide
				// records-management privilege instead of per-entry rights.
				bool hasRMPriv = RecordManagementHelper.RecordFolderHelper.GetHasRMPriv(prop);

				// Requires the folder to be not yet cut off, eligible for cutoff and free of
				// freezes.
				return !prop.IsCutoff && prop.IsEligibleForCutoff && RecordManagementHelper.freezeFactory.GetFreezes(prop.EntryId, prop.Session).Count == 0 &&
					hasRMPriv;
			}

			public static bool AllowUncutoff(Obnevio.RepositoryAccess.Records.IRecordFolderProperties prop, Obnevio.RepositoryAccess.IRepositoryOptions options)
			{
				bool hasRMPriv = RecordManagementHelper.RecordFolderHelper.GetHasRMPriv(prop);

				// Uncutoff also needs LocationId equal to 1 and the StrictRecordsRetention option
				// off. Example: a cut-off, unfrozen folder with LocationId 3 is refused even for a
				// privileged user.
				return prop.IsCutoff && prop.LocationId == 1 && RecordManagementHelper.freezeFactory.GetFreezes(prop.EntryId, prop.Session).Count == 0 &&
					hasRMPriv && !RecordManagementHelper.StrictRecordsRetention(options);
			}

			public static bool AllowExportForTransfer(Obnevio.RepositoryAccess.Records.IRecordFolderProperties prop)
			{
				bool hasRMPriv = RecordManagementHelper.RecordFolderHelper.GetHasRMPriv(prop);
				var ds = prop.GetActiveDispositionSchedule();

				// Either branch is enough. In the first, the folder itself is cut off, its
				// schedule lists at least one transfer, and its disposition is not confirmed. In
				// the second, some of its records are eligible for transfer.
				return hasRMPriv && 
					((prop.IsCutoff && ds != null && ds.TransferCount > 0 && prop.DispositionState != Obnevio.RepositoryAccess.Records.DispositionState.Confirmed) ||
					(prop.AreRecordsEligibleForTransfer()));
			}

			public static bool AllowConfirmTransfer(Obnevio.RepositoryAccess.Records.IRecordFolderProperties prop)
			{
				bool hasRMPriv = RecordManagementHelper.RecordFolderHelper.GetHasRMPriv(prop);
				var ds = prop.GetActiveDispositionSchedule();

				// Same shape as AllowExportForTransfer, but the folder's own branch also rejects a
				// Partial disposition state.
				return hasRMPriv &&
					((prop.IsCutoff && ds != null && ds.TransferCount > 0 && prop.DispositionState != Obnevio.RepositoryAccess.Records.DispositionState.Confirmed &&
					prop.DispositionState != Obnevio.RepositoryAccess.Records.DispositionState.Partial) ||
					(prop.AreRecordsEligibleForTransfer()));
			}

			public static bool AllowDestroy(Obnevio.RepositoryAccess.Records.IRecordFolderProperties prop)
			{
				bool hasRMPriv = RecordManagementHelper.RecordFolderHelper.GetHasRMPriv(prop);

				// The folder's own branch needs final-disposition eligibility and no freezes. The
				// second branch accepts a folder where some records are eligible for disposition,
				// without checking freezes on the folder.
				return hasRMPriv &&
					((prop.IsEligibleForFinalDisposition && RecordManagementHelper.freezeFactory.GetFreezes(prop.EntryId, prop.Session).Count == 0) ||
					(prop.AreRecordsEligibleForDisposition()));
			}

			public static bool AllowExportForAccession(Obnevio.RepositoryAccess.Records.IRecordFolderProperties prop)
			{
				bool hasRMPriv = RecordManagementHelper.RecordFolderHelper.GetHasRMPriv(prop);
				// Same condition as AllowDestroy.
				return hasRMPriv &&
					((prop.IsEligibleForFinalDisposition && RecordManagementHelper.freezeFactory.GetFreezes(prop.EntryId, prop.Session).Count == 0) ||
					(prop.AreRecordsEligibleForDisposition()));
			}

			public static bool AllowConfirmAccession(Obnevio.RepositoryAccess.Records.IRecordFolderProperties prop)
			{
				bool hasRMPriv = RecordManagementHelper.RecordFolderHelper.GetHasRMPriv(prop);
				// Same condition as AllowDestroy.
				return hasRMPriv &&
					((prop.IsEligibleForFinalDisposition && RecordManagementHelper.freezeFactory.GetFreezes(prop.EntryId, prop.Session).Count == 0) ||
					(prop.AreRecordsEligibleForDisposition()));
			}

			#endregion

			#region Object properties

			public static List<EventDate> GetEventDates(Obnevio.RepositoryAccess.Records.IRecordFolderProperties prop, WARepository repo)
			{
				var ret = new List<EventDate>();

				// A Calendar criterion returns null, which tells callers that event dates do not
				// apply. With no criterion, the list stays empty.
				Obnevio.RepositoryAccess.Records.ICutoffCriterionInfo co = prop.GetCutoffCriterion();
				if (co != null)
				{
					if (co.RetentionType == Obnevio.RepositoryAccess.Records.RetentionType.Calendar)
					{
						return null;
					}
				}

				if (co != null)
				{
					// Adds one item per criterion event, in the criterion's order. Names come from
					// Event.GetInfo with the repository session. Date is null when the folder has
					// no date for that event.
					foreach (var eventId in co.EventIds)
					{
						var eventInfo = Obnevio.RepositoryAccess.Records.Event.GetInfo(eventId, repo.Session);
						ret.Add(new EventDate()
						{
							Id = eventId,
							Name = eventInfo.Name,
							Date = prop.GetEventDate(eventId, out DateTime date) ? date : (DateTime?)null,
						});
					}
				}

				return ret;
			}

			public static RecordStatus GetStatus(Obnevio.RepositoryAccess.Records.IRecordFolderProperties prop)
			{
				RecordStatus status = RecordStatus.Active;

				// Disposition state is checked first. Then fixed precedence applies:
				// final-disposition eligibility, a LocationId other than 1 (Transferred), cutoff,
				// cutoff eligibility, event dates set, closed, and finally Active. Example: an
				// undisposed folder at location 1, not cut off and not eligible, with a critical
				// event date under an event-based criterion, yields
				// EventDateSetNotEligibleForCutoff even if it is also closed.
				switch (prop.DispositionState)
				{
					case Obnevio.RepositoryAccess.Records.DispositionState.Confirmed:
						status = RecordStatus.FinalDisposition;
						break;
					case Obnevio.RepositoryAccess.Records.DispositionState.Partial:
						status = RecordStatus.PartialDisposition;
						break;
					default:
						if (prop.IsEligibleForFinalDisposition)
						{
							status = RecordStatus.EligibleForFinalDisposition;
						}
						else
						{
							if (prop.LocationId != 1)
							{
								status = RecordStatus.Transferred;
							}
							else
							{
								if (prop.IsCutoff)
								{
									status = RecordStatus.Cutoff;
								}
								else
								{
									if (prop.IsEligibleForCutoff)
									{
										status = RecordStatus.EligibleForCutoff;
									}
									else
									{
										if (CutoffEventDatesSet(prop))
										{
											status = RecordStatus.EventDateSetNotEligibleForCutoff;
										}
										else
										{
											if (prop.IsClosed)
											{
												status = RecordStatus.Closed;
											}
											else
											{
												status = RecordStatus.Active;
											}
										}
									}
								}
							}
						}
						break;
				}

				return status;
			}

			public static string GetStatusString(Obnevio.RepositoryAccess.Records.IRecordFolderProperties prop, RecordStatus status)
			{
				string stat = String.Empty;
				// The three disposition statuses return at once, with a label chosen by the active
				// schedule's final disposition. Every other status continues to the suffix step
				// below.
				switch (status)
				{
					case RecordStatus.FinalDisposition:
						switch (prop.GetActiveDispositionSchedule().FinalDisposition)
						{
							case Obnevio.RepositoryAccess.Records.DispositionType.Accession:
								stat = Obnevio.WebAccess.Resources.StringTable.GetString("ACCESSIONED");
								break;
							case Obnevio.RepositoryAccess.Records.DispositionType.Destroy:
								stat = Obnevio.WebAccess.Resources.StringTable.GetString("DESTROYED");
								break;
							default:
								stat = Obnevio.WebAccess.Resources.StringTable.GetString("INDETERMINATE");
								break;
						}
						return stat;
					case RecordStatus.PartialDisposition:
						switch (prop.GetActiveDispositionSchedule().FinalDisposition)
						{
							case Obnevio.RepositoryAccess.Records.DispositionType.Accession:
								stat = Obnevio.WebAccess.Resources.StringTable.GetString("PARTIAL_ACCESSION");
								break;
							case Obnevio.RepositoryAccess.Records.DispositionType.Destroy:
								stat = Obnevio.WebAccess.Resources.StringTable.GetString("PARTIAL_DESTRUCTION");
								break;
							default:
								stat = Obnevio.WebAccess.Resources.StringTable.GetString("INDETERMINATE");
								break;
						}
						return stat;
					case RecordStatus.EligibleForFinalDisposition:
						switch (prop.GetActiveDispositionSchedule().FinalDisposition)
						{
							case Obnevio.RepositoryAccess.Records.DispositionType.Accession:
								stat = Obnevio.WebAccess.Resources.StringTable.GetString("ELIGIBLE_FOR_ACCESSION");
								break;
							case Obnevio.RepositoryAccess.Records.DispositionType.Destroy:
								stat = Obnevio.WebAccess.Resources.StringTable.GetString("ELIGIBLE_FOR_DESTRUCTION");
								break;
							default:
								stat = Obnevio.WebAccess.Resources.StringTable.GetString("INDETERMINATE");
								break;
						}
						return stat;
					case RecordStatus.Transferred:
						stat = Obnevio.WebAccess.Resources.StringTable.GetString("TRANSFERRED");
						break;
					case RecordStatus.Cutoff:
						stat = Obnevio.WebAccess.Resources.StringTable.GetString("CUTOFF");
						break;
					case RecordStatus.EligibleForCutoff:
						stat = Obnevio.WebAccess.Resources.StringTable.GetString("ELIGIBLE_FOR_CUTOFF");
						break;
					case RecordStatus.EventDateSetNotEligibleForCutoff:
						stat = Obnevio.WebAccess.Resources.StringTable.GetString("EVENT_DATE_SET_NOT_ELIGIBLE_FOR_CUTOFF");
						break;
					case RecordStatus.Closed:
						stat = Obnevio.WebAccess.Resources.StringTable.GetString("CLOSED");
						break;
					case RecordStatus.Active:
						stat = Obnevio.WebAccess.Resources.StringTable.GetString("ACTIVE");
						break;
				}

				// Check if eligible for disposition
				if (prop.AreRecordsEligibleForDisposition())
				{
					// Runs only when some records in the folder are eligible for disposition. It
					// appends a second label as "status - suffix"; for example, a Cutoff folder
					// whose schedule destroys gets the CUTOFF label, a dash, then the
					// some-records-eligible-for-destruction label. With no active schedule, the
					// generic some-records label is used.
					string dispStat = "";
					var ds = prop.GetActiveDispositionSchedule();
					if (ds != null)
					{
						switch (ds.FinalDisposition)
						{
							case Obnevio.RepositoryAccess.Records.DispositionType.Accession:
								dispStat = Obnevio.WebAccess.Resources.StringTable.GetString("SOME_RECORDS_ELIGIBLE_FOR_ACCESSION");
								break;
							case Obnevio.RepositoryAccess.Records.DispositionType.Destroy:
								dispStat = Obnevio.WebAccess.Resources.StringTable.GetString("SOME_RECORDS_ELIGIBLE_FOR_DESTRUCTION");
								break;
							default:
								dispStat = Obnevio.WebAccess.Resources.StringTable.GetString("SOME_RECORDS_ELIGIBLE_FOR_DISPOSITION");
								break;
						}
					}
					else
					{
						dispStat = Obnevio.WebAccess.Resources.StringTable.GetString("SOME_RECORDS_ELIGIBLE_FOR_DISPOSITION");
					}
					// Add to the string status
					stat = String.Format("{0} - {1}", stat, dispStat);
				}

				return stat;
			}

			public static string CriticalEventDate(Obnevio.RepositoryAccess.Records.IRecordFolderProperties prop, Obnevio.RepositoryAccess.ISessionLocale locale)
			{
				string ced = String.Empty;
				// A default DateTime means no critical event date. Otherwise the locale-formatted
				// text is cut at its first space, which keeps the leading date and drops any time
				// part that follows.
				if (prop.CriticalEventDate != new DateTime())
				{
					ced = Obnevio.WebAccess.Common.Util.DateTimeUtil.DateTimeToNiceString(prop.CriticalEventDate, locale).Split(' ')[0];
				}
				return ced;
			}

			public static string GetCurrentLocation(Obnevio.RepositoryAccess.Records.IRecordFolderProperties prop)
			{
				// A LocationId of 0 or less gives an empty string. A failed lookup for a positive
				// id is not caught here, unlike in GetCurrentTransferLocation.
				if (prop.LocationId > 0)
				{
					return RecordManagementHelper.locationFactory.GetInfo(prop.LocationId, prop.Session).Name;
				}
				return String.Empty;
			}

			public static string GetCutoffEligDate(Obnevio.RepositoryAccess.Records.IRecordFolderProperties prop, Obnevio.RepositoryAccess.ISessionLocale locale)
			{
				if (prop.CutoffEligibility != new DateTime())
				{
					return Obnevio.WebAccess.Common.Util.DateTimeUtil.DateTimeToNiceString(prop.CutoffEligibility, locale).Split(' ')[0];
				}
				return String.Empty;
			}

			public static string GetFinalDispEligDate(Obnevio.RepositoryAccess.Records.IRecordFolderProperties prop, Obnevio.RepositoryAccess.ISessionLocale locale)
			{
				if (prop.FinalDispositionEligibility != new DateTime())
				{
					return Obnevio.WebAccess.Common.Util.DateTimeUtil.DateTimeToNiceString(prop.FinalDispositionEligibility, locale).Split(' ')[0];
				}
				return String.Empty;
			}

			public static string GetCurrentTransferLocation(Obnevio.RepositoryAccess.Records.IRecordFolderProperties prop)
			{
				if (prop.LocationId > 0)
				{
					// A failed location lookup is logged as informational and becomes an empty
					// string.
					try
					{
						return RecordManagementHelper.locationFactory.GetInfo(prop.LocationId, prop.Session).Name;
					}
					catch (Exception ex)
					{
						Logger.LogInformationalException(ex);
					}
				}
				return String.Empty;
			}

			public static string GetCurrentTransferInstruction(Obnevio.RepositoryAccess.Records.IRecordFolderProperties prop)
			{
				if (prop.LocationId > 0)
				{
					try
					{
						// Takes the first schedule transfer at the folder's current location. With
						// no match, First throws InvalidOperationException; with no active
						// schedule, a NullReferenceException is raised. Both are logged and give
						// an empty string.
						return RecordManagementHelper.GetRetentionInstructionsString(prop.GetActiveDispositionSchedule().Transfers.Where(t => t.LocationId == prop.LocationId).First().Instructions);
					}
					catch (Exception ex)
					{
						Logger.LogInformationalException(ex);
					}
				}
				return String.Empty;
			}

			public static bool CutoffEventDatesSet(Obnevio.RepositoryAccess.Records.IRecordFolderProperties prop)
			{
				// True only for event-bearing criteria where a critical event date is recorded but
				// the folder is not eligible for cutoff. GetStatus uses it to tell that case apart
				// from plain Active or Closed.
				var co = prop.GetCutoffCriterion();
				if (co != null)
				{
					if (co.RetentionType == Obnevio.RepositoryAccess.Records.RetentionType.EventBased ||
						co.RetentionType == Obnevio.RepositoryAccess.Records.RetentionType.EventBasedNoRecurring ||
						co.RetentionType == Obnevio.RepositoryAccess.Records.RetentionType.CalendarOrEventBased)
					{
						if (prop.CriticalEventDate != new DateTime() && !prop.IsEligibleForCutoff)
						{
							return true;
						}
					}
				}
				return false;
			}

			public static bool ShowAltRetentionSection(Obnevio.RepositoryAccess.Records.IRecordFolderProperties prop)
			{
				var ds = prop.GetActiveDispositionSchedule();
				// A schedule named directly by the folder shows the section even when the active
				// schedule has no alternate.
				return ((ds != null && ds.HasAlternateSchedule) || prop.DispositionScheduleId > 0);
			}

			public static bool ShowSetEventDate(Obnevio.RepositoryAccess.Records.IRecordFolderProperties prop)
			{
				var ret = true;

				// Shown only for EventBased, EventBasedNoRecurring and CalendarOrEventBased
				// criteria; a missing criterion hides the control.
				var co = prop.GetCutoffCriterion();
				if (co == null ||
					(co.RetentionType != Obnevio.RepositoryAccess.Records.RetentionType.EventBased &&
					co.RetentionType != Obnevio.RepositoryAccess.Records.RetentionType.EventBasedNoRecurring &&
					co.RetentionType != Obnevio.RepositoryAccess.Records.RetentionType.CalendarOrEventBased))
				{
					ret = false;
				}

				return ret;
			}

			public static bool ShowRetentionTransfer(Obnevio.RepositoryAccess.Records.IRecordFolderProperties prop)
			{
				bool ret = false;

				// Requires an active schedule with a TransferCount above zero.
				var ds = prop.GetActiveDispositionSchedule();
				if (ds != null)
				{
					if (ds.TransferCount > 0)
					{
						ret = true;
					}
				}
				return ret;
			}

			public static bool ShowRetentionAccession(Obnevio.RepositoryAccess.Records.IRecordFolderProperties prop)
			{
				bool ret = false;

				// Requires an active schedule whose final disposition is Accession.
				var ds = prop.GetActiveDispositionSchedule();
				if (ds != null)
				{
					if (ds.FinalDisposition == Obnevio.RepositoryAccess.Records.DispositionType.Accession)
					{
						ret = true;
					}
				}
				return ret;
			}

			public static bool ShowRetentionDestroy(Obnevio.RepositoryAccess.Records.IRecordFolderProperties prop)
			{
				bool ret = false;

				// Requires an active schedule whose final disposition is Destroy.
				var ds = prop.GetActiveDispositionSchedule();
				if (ds != null)
				{
					if (ds.FinalDisposition == Obnevio.RepositoryAccess.Records.DispositionType.Destroy)
					{
						ret = true;
					}
				}
				return ret;
			}

			public static EventDate GetAltRetentionEvent(Obnevio.RepositoryAccess.Records.IRecordFolderProperties prop, WARepository repo)
			{
				EventDate ret = null;
				Obnevio.RepositoryAccess.Records.IDispositionScheduleInfo ds = null;
				// A schedule the folder names directly takes priority. The active schedule is used
				// when there is none, or when the lookup returns null.
				if (prop.DispositionScheduleId > 0)
				{
					ds = Obnevio.RepositoryAccess.Records.DispositionSchedule.GetInfo(prop.DispositionScheduleId, repo.Session);
				}
				if (ds == null)
				{
					ds = prop.GetActiveDispositionSchedule();
				}
				// Only a schedule with a positive trigger event id produces an event. Date stays
				// null while TriggerDate equals DateTime.MinValue.
				if (ds != null && ds.AlternateScheduleTriggerEventId > 0)
				{
					var eventInfo = Obnevio.RepositoryAccess.Records.Event.GetInfo(ds.AlternateScheduleTriggerEventId, repo.Session);
					ret = new EventDate()
					{
						Name = eventInfo.Name,
						Id = eventInfo.Id,
						Date = prop.TriggerDate == DateTime.MinValue ? (DateTime?)null : prop.TriggerDate,
					};
				}
				return ret;
			}

			public static string GetAltEventDateString(Obnevio.RepositoryAccess.Records.IRecordFolderProperties prop, Obnevio.RepositoryAccess.ISessionLocale locale)
			{
				string ret = String.Empty;
				// TriggerDate is boxed so the is-test checks its runtime type before unboxing.
				// MinValue counts as unset and gives an empty string.
				object dt = prop.TriggerDate;
				if (dt is DateTime && (DateTime)dt != DateTime.MinValue)
				{
					ret = Obnevio.WebAccess.Common.Util.DateTimeUtil.DateTimeToNiceString((DateTime)dt, locale).Split(' ')[0];
				}
				return ret;
			}

			public static bool AllowAltRetentionSetEvent(Obnevio.RepositoryAccess.Records.IRecordFolderProperties prop)
			{
				// Reads the ExportToVolumeRight bit from the folder's effective rights.
				bool hasRMPriv = ((int)prop.RecordFolder.GetEffectiveRights() & ExportToVolumeRight) ==
					ExportToVolumeRight;
				var ds = prop.GetActiveDispositionSchedule();
				// && binds tighter than ||, so the schedule null check and HasAlternateSchedule
				// form one operand. The rights bit applies to both alternatives.
				return hasRMPriv && (ds != null && ds.HasAlternateSchedule || prop.DispositionScheduleId > 0);
			}

			public static bool AllowAltRetentionUnsetEvent(Obnevio.RepositoryAccess.Records.IRecordFolderProperties prop, Obnevio.RepositoryAccess.ISessionLocale locale)
			{
				// Unsetting needs everything that setting needs, plus a trigger date that formats
				// to non-empty text.
				return AllowAltRetentionSetEvent(prop) && !String.IsNullOrEmpty(GetAltEventDateString(prop, locale));
			}

			public static bool IsClosed(Obnevio.RepositoryAccess.Records.IRecordFolderProperties prop)
			{
				return prop.IsClosed;
			}

			public static bool IsCutoff(Obnevio.RepositoryAccess.Records.IRecordFolderProperties prop)
			{
				return prop.IsCutoff;
			}

			public static bool IsVitalRecord(Obnevio.RepositoryAccess.Records.IRecordFolderProperties prop)
			{
				// A nonzero review cycle id or a nonzero review interval marks the folder as
				// vital.
				return prop.ReviewCycleId != 0 || prop.ReviewInterval != 0;
			}

			public static bool RetainMetadataAtDisposition(Obnevio.RepositoryAccess.Records.IRecordFolderProperties prop)
			{
				var ds = prop.GetActiveDispositionSchedule();
				// No active schedule gives false.
				return ds != null && ds.DispositionAction == Obnevio.RepositoryAccess.Records.RetentionInstructions.RetainMetaData;
			}

			public static bool GetHasRMPriv(Obnevio.RepositoryAccess.Records.IRecordFolderProperties prop)
			{
				// Checks the session user's privileges, so the answer is the same for every entry
				// in that session.
				return prop.Session.HasAnyPrivileges(Obnevio.RepositoryAccess.Privileges.RecordsManagementSecurityAdministration);
			}
			#endregion
		}

		/// <summary>
		/// Encapsulated methods for record properties.
		/// </summary>
		internal static class RecordHelper
		{
			#region Actions

			public static bool AllowClose(Obnevio.RepositoryAccess.Records.IRecordProperties prop)
			{
				// Records cannot be closed through this helper; the answer is always false.
				return false;
			}

			public static bool AllowReopen(Obnevio.RepositoryAccess.Records.IRecordProperties prop)
			{
				// Records cannot be reopened through this helper; the answer is always false.
				return false;
			}

			public static bool AllowModifyEventDates(Obnevio.RepositoryAccess.Records.IRecordProperties prop, WARepository repo)
			{
				// Only a record with its own, non-inherited criterion may edit event dates.
				// Inherited dates are read from the folder, so editing them is left to the folder
				// path.
				if (prop.IsCutoffCriterionInherited || prop.CutoffCriterionId == 0)
				{
					return false;
				}

				// A null lookup result skips the type test, as in the folder version.
				var co = RecordManagementHelper.cutoffFactory.GetInfo(prop.CutoffCriterionId, prop.Session);
				if (co != null)
				{
					if (co.RetentionType != Obnevio.RepositoryAccess.Records.RetentionType.EventBased && 
						co.RetentionType != Obnevio.RepositoryAccess.Records.RetentionType.EventBasedNoRecurring && 
						co.RetentionType != Obnevio.RepositoryAccess.Records.RetentionType.CalendarOrEventBased)
					{
						return false;
					}
				}

				if (prop.IsCutoff)
				{
					return false;
				}

				if (RecordManagementHelper.freezeFactory.GetFreezes(prop.EntryId, prop.Session).Count > 0)
				{
					return false;
				}

				// Goes back through the top-level GetEventDates, which wraps the record in
				// RecordPropertiesWrapper. Because the criterion is not inherited at this point,
				// the record's own dates are read.
				var eventDates = RecordManagementHelper.GetEventDates(prop, repo);
				if (eventDates == null || eventDates.Count == 0)
				{
					return false;
				}

				// Rights are read from the record entry itself, not from its folder.
				bool hasRMPriv = ((int)prop.Record.GetEffectiveRights() & ExportToVolumeRight) ==
					ExportToVolumeRight;

				return hasRMPriv;
			}

			public static bool AllowCutoff(Obnevio.RepositoryAccess.Records.IRecordProperties prop)
			{
				bool hasRMPriv = RecordManagementHelper.RecordHelper.GetHasRMPriv(prop);

				// Requires the record to be not yet cut off, eligible for cutoff, free of freezes,
				// and the session privilege.
				return !prop.IsCutoff && prop.IsEligibleForCutoff && Obnevio.RepositoryAccess.Records.Freeze.GetFreezes(prop.EntryId, prop.Session).Count == 0 &&
					hasRMPriv;
			}

			public static bool AllowUncutoff(Obnevio.RepositoryAccess.Records.IRecordProperties prop, Obnevio.RepositoryAccess.IRepositoryOptions options)
			{
				bool isRFCutoff;
				try
				{
					// If the containing folder cannot be read, the folder is taken as not cut off,
					// so it does not block record-level uncutoff.
					isRFCutoff = prop.GetRecordFolderInfo().GetRFProperties().IsCutoff;
				}
				catch (Exception)
				{
					isRFCutoff = false;
				}

				bool hasRMPriv = RecordManagementHelper.RecordHelper.GetHasRMPriv(prop);

				// Returns false whenever the containing folder is cut off. The record also needs
				// to be cut off itself, free of freezes, at a positive LocationId, with the
				// privilege held and strict retention off.
				return prop.IsCutoff && RecordManagementHelper.freezeFactory.GetFreezes(prop.EntryId, prop.Session).Count == 0 && prop.LocationId > 0 && !isRFCutoff &&
					hasRMPriv && !RecordManagementHelper.StrictRecordsRetention(options);
			}

			public static bool AllowExportForTransfer(Obnevio.RepositoryAccess.Records.IRecordProperties prop)
			{
				bool hasRMPriv = RecordManagementHelper.RecordHelper.GetHasRMPriv(prop);
				// The schedule is looked up only for a positive active id. There is no
				// records-eligible alternative here, as folders have.
				var ds = prop.ActiveDispositionScheduleId > 0 ? Obnevio.RepositoryAccess.Records.DispositionSchedule.GetInfo(prop.ActiveDispositionScheduleId, prop.Session) : null;

				return hasRMPriv && prop.IsCutoff && ds != null && ds.TransferCount > 0 &&
					prop.DispositionState != Obnevio.RepositoryAccess.Records.DispositionState.Confirmed;
			}

			public static bool AllowConfirmTransfer(Obnevio.RepositoryAccess.Records.IRecordProperties prop)
			{
				bool hasRMPriv = RecordManagementHelper.RecordHelper.GetHasRMPriv(prop);
				var ds = prop.ActiveDispositionScheduleId > 0 ? Obnevio.RepositoryAccess.Records.DispositionSchedule.GetInfo(prop.ActiveDispositionScheduleId, prop.Session) : null;

				// Same as AllowExportForTransfer, but a Partial disposition state is also refused.
				return hasRMPriv && prop.IsCutoff && ds != null && ds.TransferCount > 0 &&
					(prop.DispositionState != Obnevio.RepositoryAccess.Records.DispositionState.Confirmed && 
					prop.DispositionState != Obnevio.RepositoryAccess.Records.DispositionState.Partial);
			}

			public static bool AllowDestroy(Obnevio.RepositoryAccess.Records.IRecordProperties prop)
			{
				bool hasRMPriv = RecordManagementHelper.RecordHelper.GetHasRMPriv(prop);

				// Requires final-disposition eligibility, no freezes on the record, and the
				// session privilege.
				return hasRMPriv &&
					prop.IsEligibleForFinalDisposition && Obnevio.RepositoryAccess.Records.Freeze.GetFreezes(prop.EntryId, prop.Session).Count == 0;
			}

			public static bool AllowExportForAccession(Obnevio.RepositoryAccess.Records.IRecordProperties prop)
			{
				bool hasRMPriv = RecordManagementHelper.RecordHelper.GetHasRMPriv(prop);

				return hasRMPriv && prop.IsEligibleForFinalDisposition && Obnevio.RepositoryAccess.Records.Freeze.GetFreezes(prop.EntryId, prop.Session).Count == 0;
			}

			public static bool AllowConfirmAccession(Obnevio.RepositoryAccess.Records.IRecordProperties prop)
			{
				bool hasRMPriv = RecordManagementHelper.RecordHelper.GetHasRMPriv(prop);

				return hasRMPriv && prop.IsEligibleForFinalDisposition && Obnevio.RepositoryAccess.Records.Freeze.GetFreezes(prop.EntryId, prop.Session).Count == 0;
			}

			#endregion

			#region Object properties

			public static RecordStatus GetStatus(Obnevio.RepositoryAccess.Records.IRecordProperties prop)
			{
				RecordStatus status = RecordStatus.Active;

				// Same precedence as the folder version, with two differences. IsTransferred
				// replaces the location test, and there is no Closed step, so a record never
				// reports Closed. CutoffEventDatesSet always returns false for records, so
				// EventDateSetNotEligibleForCutoff is never produced here.
				switch (prop.DispositionState)
				{
					case Obnevio.RepositoryAccess.Records.DispositionState.Confirmed:
						status = RecordStatus.FinalDisposition;
						break;
					case Obnevio.RepositoryAccess.Records.DispositionState.Partial:
						status = RecordStatus.PartialDisposition;
						break;
					default:
						if (prop.IsEligibleForFinalDisposition)
						{
							status = RecordStatus.EligibleForFinalDisposition;
						}
						else
						{
							if (prop.IsTransferred)
							{
								status = RecordStatus.Transferred;
							}
							else
							{
								if (prop.IsCutoff)
								{
									status = RecordStatus.Cutoff;
								}
								else
								{
									if (prop.IsEligibleForCutoff)
									{
										status = RecordStatus.EligibleForCutoff;
									}
									else
									{
										if (CutoffEventDatesSet(prop))
										{
											status = RecordStatus.EventDateSetNotEligibleForCutoff;
										}
										else
										{
											status = RecordStatus.Active;
										}
									}
								}
							}
						}
						break;
				}

				return status;
			}

			public static string GetStatusString(Obnevio.RepositoryAccess.Records.IRecordProperties prop)
			{
				string stat = String.Empty;
				var status = GetStatus(prop);
				// The active schedule is looked up once, up front, and is read only by the three
				// disposition cases.
				var ds = prop.ActiveDispositionScheduleId > 0 ? RecordManagementHelper.dispSchedFactory.GetInfo(prop.ActiveDispositionScheduleId, prop.Session) : null;
				switch (status)
				{
					case RecordStatus.FinalDisposition:
						switch (ds.FinalDisposition)
						{
							case Obnevio.RepositoryAccess.Records.DispositionType.Accession:
								stat = Obnevio.WebAccess.Resources.StringTable.GetString("ACCESSIONED");
								break;
							case Obnevio.RepositoryAccess.Records.DispositionType.Destroy:
								stat = Obnevio.WebAccess.Resources.StringTable.GetString("DESTROYED");
								break;
							default:
								stat = Obnevio.WebAccess.Resources.StringTable.GetString("INDETERMINATE");
								break;
						}
						return stat;
					case RecordStatus.PartialDisposition:
						switch (ds.FinalDisposition)
						{
							case Obnevio.RepositoryAccess.Records.DispositionType.Accession:
								stat = Obnevio.WebAccess.Resources.StringTable.GetString("PARTIAL_ACCESSION");
								break;
							case Obnevio.RepositoryAccess.Records.DispositionType.Destroy:
								stat = Obnevio.WebAccess.Resources.StringTable.GetString("PARTIAL_DESTRUCTION");
								break;
							default:
								stat = Obnevio.WebAccess.Resources.StringTable.GetString("INDETERMINATE");
								break;
						}
						return stat;
					case RecordStatus.EligibleForFinalDisposition:
						switch (ds.FinalDisposition)
						{
							case Obnevio.RepositoryAccess.Records.DispositionType.Accession:
								stat = Obnevio.WebAccess.Resources.StringTable.GetString("ELIGIBLE_FOR_ACCESSION");
								break;
							case Obnevio.RepositoryAccess.Records.DispositionType.Destroy:
								stat = Obnevio.WebAccess.Resources.StringTable.GetString("ELIGIBLE_FOR_DESTRUCTION");
								break;
							default:
								stat = Obnevio.WebAccess.Resources.StringTable.GetString("INDETERMINATE");
								break;
						}
						return stat;
					case RecordStatus.Transferred:
						return Obnevio.WebAccess.Resources.StringTable.GetString("TRANSFERRED");
					case RecordStatus.Cutoff:
						// The resource key depends on prop.IsCutoff at the moment of formatting.
						return Obnevio.WebAccess.Resources.StringTable.GetString(prop.IsCutoff ? "CUTOFF" : "RECORD_FOLDER_CUTOFF");
					case RecordStatus.EligibleForCutoff:
						return Obnevio.WebAccess.Resources.StringTable.GetString("ELIGIBLE_FOR_CUTOFF");
					case RecordStatus.EventDateSetNotEligibleForCutoff:
						return Obnevio.WebAccess.Resources.StringTable.GetString("EVENT_DATE_SET_NOT_ELIGIBLE_FOR_CUTOFF");
					// Statuses not listed in this switch fall through and return an empty string.
					case RecordStatus.Active:
						stat = Obnevio.WebAccess.Resources.StringTable.GetString("ACTIVE");
						break;
				}
				return stat;
			}

			public static string CriticalEventDate(Obnevio.RepositoryAccess.Records.IRecordProperties prop)
			{
				// Records have no critical event date of their own to display here.
				return String.Empty;
			}

			public static string GetCurrentLocation(Obnevio.RepositoryAccess.Records.IRecordProperties prop)
			{
				// A LocationId of 0 or less gives an empty string. Lookup failures for positive
				// ids are not caught.
				if (prop.LocationId > 0)
				{
					return Obnevio.RepositoryAccess.Records.Location.GetInfo(prop.LocationId, prop.Session).Name;
				}
				return String.Empty;
			}

			public static string GetCutoffEligDate(Obnevio.RepositoryAccess.Records.IRecordProperties prop, Obnevio.RepositoryAccess.ISessionLocale locale)
			{
				if (prop.CutoffEligibility != new DateTime())
				{
					return Obnevio.WebAccess.Common.Util.DateTimeUtil.DateTimeToNiceString(prop.CutoffEligibility, locale).Split(' ')[0];
				}
				return String.Empty;
			}

			public static string GetFinalDispEligDate(Obnevio.RepositoryAccess.Records.IRecordProperties prop, Obnevio.RepositoryAccess.ISessionLocale locale)
			{
				if (prop.FinalDispositionEligibility != new DateTime())
				{
					return Obnevio.WebAccess.Common.Util.DateTimeUtil.DateTimeToNiceString(prop.FinalDispositionEligibility, locale).Split(' ')[0];
				}
				return String.Empty;
			}

			public static string GetCurrentTransferLocation(Obnevio.RepositoryAccess.Records.IRecordProperties prop)
			{
				try
				{
					// The id check sits inside the try block, so failures in reading LocationId
					// are logged too.
					if (prop.LocationId <= 0)
						return String.Empty;
					return Obnevio.RepositoryAccess.Records.Location.GetInfo(prop.LocationId, prop.Session).Name;
				}
				catch (Exception ex)
				{
					Logger.LogInformationalException(ex);
				}
				return String.Empty;
			}

			public static string GetCurrentTransferInstruction(Obnevio.RepositoryAccess.Records.IRecordProperties prop)
			{
				try
				{
					// Needs a positive active schedule id. If no transfer matches the record's
					// location, First throws; that exception is logged and returned as an empty
					// string.
					if (prop.ActiveDispositionScheduleId > 0)
					{
						string instructionsString = RecordManagementHelper.GetRetentionInstructionsString(
							Obnevio.RepositoryAccess.Records.DispositionSchedule.GetInfo(prop.ActiveDispositionScheduleId,
								prop.Session).Transfers.Where(t => t.LocationId == prop.LocationId).First().Instructions);
						return instructionsString;
					}
				}
				catch (Exception ex)
				{
					Logger.LogInformationalException(ex);
				}
				return String.Empty;
			}

			public static bool CutoffEventDatesSet(Obnevio.RepositoryAccess.Records.IRecordProperties prop)
			{
				// Always false for records, which removes the event-date-set step from
				// RecordHelper.GetStatus.
				return false;
			}
				
			public static bool ShowAltRetentionSection(Obnevio.RepositoryAccess.Records.IRecordProperties prop)
			{
				// The active schedule is looked up only for a positive id. A schedule named by the
				// record also shows the section.
				var ds = prop.ActiveDispositionScheduleId > 0 ? Obnevio.RepositoryAccess.Records.DispositionSchedule.GetInfo(prop.ActiveDispositionScheduleId, prop.Session) : null;
				return ((ds != null && ds.HasAlternateSchedule) || prop.DispositionScheduleId > 0);
			}

			public static bool ShowSetEventDate(Obnevio.RepositoryAccess.Records.IRecordProperties prop)
			{
				var ret = true;
				// Records that inherit their criterion, or have none, never show the
				// set-event-date control.
				if (prop.IsCutoffCriterionInherited || prop.CutoffCriterionId == 0)
				{
					return false;
				}

				var co = RecordManagementHelper.cutoffFactory.GetInfo(prop.CutoffCriterionId, prop.Session);
				if (co == null ||
					(co.RetentionType != Obnevio.RepositoryAccess.Records.RetentionType.EventBased &&
					co.RetentionType != Obnevio.RepositoryAccess.Records.RetentionType.EventBasedNoRecurring && 
					co.RetentionType != Obnevio.RepositoryAccess.Records.RetentionType.CalendarOrEventBased))
				{
					ret = false;
				}

				return ret;
			}

			public static bool ShowRetentionTransfer(Obnevio.RepositoryAccess.Records.IRecordProperties prop)
			{
				bool ret = false;

				// Requires a positive active id whose schedule lists at least one transfer.
				var ds = prop.ActiveDispositionScheduleId > 0 ? Obnevio.RepositoryAccess.Records.DispositionSchedule.GetInfo(prop.ActiveDispositionScheduleId, prop.Session) : null;
				if (ds != null)
				{
					if (ds.TransferCount > 0)
					{
						ret = true;
					}
				}
				return ret;
			}

			public static bool ShowRetentionAccession(Obnevio.RepositoryAccess.Records.IRecordProperties prop)
			{
				bool ret = false;

				// True only for an active schedule whose final disposition is Accession.
				var ds = prop.ActiveDispositionScheduleId > 0 ? Obnevio.RepositoryAccess.Records.DispositionSchedule.GetInfo(prop.ActiveDispositionScheduleId, prop.Session) : null;
				if (ds != null)
				{
					if (ds.FinalDisposition == Obnevio.RepositoryAccess.Records.DispositionType.Accession)
					{
						ret = true;
					}
				}
				return ret;
			}

			public static bool ShowRetentionDestroy(Obnevio.RepositoryAccess.Records.IRecordProperties prop)
			{
				bool ret = false;

				// True only for an active schedule whose final disposition is Destroy.
				var ds = prop.ActiveDispositionScheduleId > 0 ? Obnevio.RepositoryAccess.Records.DispositionSchedule.GetInfo(prop.ActiveDispositionScheduleId, prop.Session) : null;
				if (ds != null)
				{
					if (ds.FinalDisposition == Obnevio.RepositoryAccess.Records.DispositionType.Destroy)
					{
						ret = true;
					}
				}
				return ret;
			}

			public static EventDate GetAltRetentionEvent(Obnevio.RepositoryAccess.Records.IRecordProperties prop, WARepository repo)
			{
				EventDate ret = null;
				Obnevio.RepositoryAccess.Records.IDispositionScheduleInfo ds = null;
				if (prop.DispositionScheduleId > 0)
				{
					ds = Obnevio.RepositoryAccess.Records.DispositionSchedule.GetInfo(prop.DispositionScheduleId, repo.Session);
				}
				// Falls back to the active schedule only when its id is positive. A schedule named
				// by DispositionScheduleId wins when found.
				if (ds == null && prop.ActiveDispositionScheduleId > 0)
				{
					ds = Obnevio.RepositoryAccess.Records.DispositionSchedule.GetInfo(prop.ActiveDispositionScheduleId, repo.Session);
				}
				if (ds != null && ds.AlternateScheduleTriggerEventId > 0)
				{
					var eventInfo = Obnevio.RepositoryAccess.Records.Event.GetInfo(ds.AlternateScheduleTriggerEventId, repo.Session);
					ret = new EventDate()
					{
						Name = eventInfo.Name,
						Id = eventInfo.Id,
						Date = prop.TriggerDate == DateTime.MinValue ? (DateTime?)null : prop.TriggerDate,
					};
				}
				return ret;
			}

			public static string GetAltEventDateString(Obnevio.RepositoryAccess.Records.IRecordProperties prop, Obnevio.RepositoryAccess.ISessionLocale locale)
			{
				string ret = String.Empty;
				object dt = prop.TriggerDate;
				// Same boxing check as the folder version: MinValue, or a non-DateTime value,
				// gives an empty string.
				if (dt is DateTime && (DateTime)dt != DateTime.MinValue)
				{
					ret = Obnevio.WebAccess.Common.Util.DateTimeUtil.DateTimeToNiceString((DateTime)dt, locale).Split(' ')[0];
				}
				return ret;
			}

			public static bool AllowAltRetentionSetEvent(Obnevio.RepositoryAccess.Records.IRecordProperties prop)
			{
				// The rights bit is read from the record entry. Otherwise the test mirrors the
				// folder version.
				bool hasOriginalVollumePriv = ((int)prop.Record.GetEffectiveRights() & ExportToVolumeRight) ==
					ExportToVolumeRight;
				var ds = prop.ActiveDispositionScheduleId > 0 ? Obnevio.RepositoryAccess.Records.DispositionSchedule.GetInfo(prop.ActiveDispositionScheduleId, prop.Session) : null;
				return hasOriginalVollumePriv && ((ds != null && ds.HasAlternateSchedule) || prop.DispositionScheduleId > 0);
			}

			public static bool AllowAltRetentionUnsetEvent(Obnevio.RepositoryAccess.Records.IRecordProperties prop, Obnevio.RepositoryAccess.ISessionLocale locale)
			{
				return AllowAltRetentionSetEvent(prop) && !String.IsNullOrEmpty(GetAltEventDateString(prop, locale));
			}

			public static bool IsClosed(Obnevio.RepositoryAccess.Records.IRecordProperties prop)
			{
				try
				{
					// The folder info is disposed by the using block once IsClosed has been read.
					using (var recordFolder = prop.GetRecordFolderInfo())
					{
						return recordFolder.GetRFProperties().IsClosed;
					}
				}
				catch (Exception ex)
				{
	                // Failures whose message contains the no-record-folder text are logged at
	                // debug level; all other failures are logged as informational. Either way, the
	                // record reports not closed.
	                if(ex.Message.Contains("It has no record folder"))
	                {
	                    Logger.LogDebugException(ex);
	                }
	                else
	                {
	                    Logger.LogInformationalException(ex);
	                }
					return false;
				}
			}

			public static bool IsCutoff(Obnevio.RepositoryAccess.Records.IRecordProperties prop)
			{
				return prop.IsCutoff;
			}

			public static bool RetainMetadataAtDisposition(Obnevio.RepositoryAccess.Records.IRecordProperties prop)
			{
				// True only when a positive active schedule id resolves to a schedule whose action
				// is RetainMetaData.
				var ds = prop.ActiveDispositionScheduleId > 0 ? Obnevio.RepositoryAccess.Records.DispositionSchedule.GetInfo(prop.ActiveDispositionScheduleId, prop.Session) : null;
				return ds != null && ds.DispositionAction == Obnevio.RepositoryAccess.Records.RetentionInstructions.RetainMetaData;
			}

			public static bool IsVitalRecord(Obnevio.RepositoryAccess.Records.IRecordProperties prop)
			{
				try
				{
					// Reads the review settings from the containing folder. Any failure, such as a
					// record without a folder, reports false.
					var rfProps = prop.GetRecordFolderInfo().GetRFProperties();
					return rfProps.ReviewCycleId != 0 || rfProps.ReviewInterval != 0;
				}
				catch (Exception) { }
				return false;
			}

			public static bool GetHasRMPriv(Obnevio.RepositoryAccess.Records.IRecordProperties prop)
			{
				// The same session-wide privilege check as the folder helper, independent of which
				// record is passed.
				return prop.Session.HasAnyPrivileges(Obnevio.RepositoryAccess.Privileges.RecordsManagementSecurityAdministration);
			}
			#endregion
		}

		/// <summary>
		/// Methods for getting the IRecordPropertiesWrapper instance
		/// and for other common methods that use the IRecordPropertiesWrapper
		/// interface.
		/// </summary>
		internal static class RecordPropertiesWrapperHelper
		{
			#region Methods for constructing the IRecordPropertiesWrapper interface

			/// <summary>
			/// Gets the property wrapper for the passed in object type.
			/// </summary>
			public static IRecordPropertiesWrapper GetRecordPropertiesWrapper(object prop, WARepository repo)
			{
				Obnevio.RepositoryAccess.Records.IRecordFolderProperties rfProp;
				// Order matters: folder properties are tried first, then record properties, then
				// series, so an object that implements several interfaces gets the first matching
				// wrapper. Any other type throws ArgumentException. A null prop fails every
				// as-test and then throws NullReferenceException from prop.GetType().
				if ((rfProp = prop as Obnevio.RepositoryAccess.Records.IRecordFolderProperties) != null)
				{
					return new RecordFolderPropertiesWrapper(rfProp, repo);
				}
				Obnevio.RepositoryAccess.Records.IRecordProperties rProp;
				if ((rProp = prop as Obnevio.RepositoryAccess.Records.IRecordProperties) != null)
				{
					return new RecordPropertiesWrapper(rProp, repo);
				}
				Obnevio.RepositoryAccess.Records.IRecordSeriesProperties rsProp;
				if ((rsProp = prop as Obnevio.RepositoryAccess.Records.IRecordSeriesProperties) != null)
				{
					return new RecordSeriesPropertiesWrapper(rsProp, repo);
				}
				throw new ArgumentException(string.Format("Could not determine record wrapper for {0}", prop.GetType()));
			}

			#endregion

			#region Other common methods

			public static List<TransferLocation> GetTransferLocations(IRecordPropertiesWrapper prop, Obnevio.RepositoryAccess.ISessionLocale locale, out TransferLocation currentTransferLocation)
			{
				// Passing null selects the stored-data path: projected dates come from cutoff
				// eligibility, plus actual transfer dates from the record of past transfers.
				return GetTransferLocations(prop, null, locale, out currentTransferLocation);
			}

			public static List<TransferLocation> GetTransferLocations(IRecordPropertiesWrapper prop, DateTime? projectedDate, Obnevio.RepositoryAccess.ISessionLocale locale, out TransferLocation currentTransferLocation)
			{
				// Items without an active schedule, including every record series, get an empty
				// list and a null current location.
				if (prop.ActiveDispositionScheduleId > 0)
				{
					try
					{
						var ds = Obnevio.RepositoryAccess.Records.DispositionSchedule.GetInfo(prop.ActiveDispositionScheduleId, prop.Repository.Session);

						var entry = Obnevio.RepositoryAccess.Entry.GetEntryInfo(prop.EntryId, prop.Repository.Session);
						Obnevio.RepositoryAccess.Records.TransferDate[] projectedTransferDates = null;
						bool hasCutoffEligDate = false;
						// ToDictionary throws on a duplicate TransferId or a null array. That
						// exception reaches the outer catch, which logs it and returns the empty
						// result.
						var transferDates = prop.TransferDates.ToDictionary(t => t.TransferId);

						// With a projected date, every transfer date is computed in one call. A
						// failure there is only logged, and every projected date stays null.
						if (projectedDate != null)
						{
							hasCutoffEligDate = true;
							try
							{
								projectedTransferDates = entry.CalculateTransferDates(projectedDate.Value);
							}
							catch (Exception ex)
							{
								Logger.LogInformationalException(ex);
								projectedTransferDates = null;
							}
						}
						else if (prop.CutoffEligibility != new DateTime())
						{
							// Without a projected date, per-transfer eligibility is computed only
							// once a cutoff eligibility date is known.
							hasCutoffEligDate = true;
						}

						// Each schedule transfer becomes one TransferLocation, in schedule order;
						// idx is its position in that order.
						var transfers = ds.Transfers.Select((t, idx) =>
						{
							DateTime? projectedTransferDate = null;
							DateTime? actualDate = null;
							bool transferred = false;
	                        if (projectedDate != null)
	                        {
	                            // Projected dates are matched to transfers by position, not by id.
	                            // Example: with three schedule transfers and two computed dates,
	                            // transfers 0 and 1 get dates and transfer 2 keeps null. A null
	                            // array element also leaves null.
	                            if (projectedTransferDates != null && idx < projectedTransferDates.Length)
	                            {
	                                var td = projectedTransferDates[idx];
	                                if (td != null)
	                                    projectedTransferDate = td.Date;

	                            }
	                        }
	                        else
	                        {
	                            if (hasCutoffEligDate)
	                            {
	                                try
	                                {
	                                    // Eligibility is computed per transfer id. If it fails for
	                                    // one transfer, that is logged and only that transfer's
	                                    // projected date stays null.
	                                    projectedTransferDate = entry.CalculateTransferEligibility(t.Id);
	                                }
	                                catch (Exception ex)
	                                {
	                                    Logger.LogInformationalException(ex);
	                                }
	                            }
	                            // Actual state comes from the item's recorded transfer dates,
	                            // keyed by transfer id. A default DateTime counts as no actual
	                            // date.
	                            if (transferDates.ContainsKey(t.Id))
	                            {
	                                var td = transferDates[t.Id];
	                                transferred = td.Transferred;
	                                actualDate = td.Date;
	                                if (actualDate == new DateTime())
	                                    actualDate = null;
	                            }
	                        }
							// Actual dates and Transferred are filled only on the stored-data
							// path, so a projected list always reports Transferred as false. The
							// location name lookup runs for every transfer, and a failure there
							// abandons the whole list through the outer catch.
							var tl = new TransferLocation()
							{
								Id = t.Id,
								Index = t.Index,
								Instructions = t.Instructions,
								RetentionMonths = t.RetentionMonths,
								LocationId = t.LocationId,
								LocationName = Obnevio.RepositoryAccess.Records.Location.GetInfo(t.LocationId, prop.Repository.Session).Name,
								Transferred = transferred,
								ProjectedDate = projectedTransferDate,
								ProjectedDateString = projectedTransferDate != null 
									? Obnevio.WebAccess.Common.Util.DateTimeUtil.GetShortDateString(projectedTransferDate.Value, locale)
									: String.Empty,
								ActualDate = actualDate,
								ActualDateString = actualDate != null
									? Obnevio.WebAccess.Common.Util.DateTimeUtil.GetShortDateString(actualDate.Value, locale)
									: String.Empty,
							};
							return tl;
						}).ToList();

						// Picks the first transfer at the item's current location. The result is
						// null when the item is at none of the scheduled transfer locations.
						currentTransferLocation = transfers.FirstOrDefault(t => t.LocationId == prop.LocationId);
						return transfers;
					}
					catch (Exception ex)
					{
						// Any error while building the list discards partial results: the caller
						// gets an empty list and a null current location.
						Logger.LogInformationalException(ex);
					}
				}
				currentTransferLocation = null;
				return new List<TransferLocation>();
			}

			public static List<EventDate> GetEventDates(IRecordPropertiesWrapper prop)
			{
				var ret = new List<EventDate>();

				// Same rules as RecordFolderHelper.GetEventDates. Here names are resolved through
				// eventFactory and dates through the wrapper, so a record that inherits its
				// criterion reads its folder's dates.
				Obnevio.RepositoryAccess.Records.ICutoffCriterionInfo co = prop.GetCutoffCriterion();
				if (co != null)
				{
					if (co.RetentionType == Obnevio.RepositoryAccess.Records.RetentionType.Calendar)
					{
						return null;
					}
				}

				if (co != null)
				{
					foreach (var eventId in co.EventIds)
					{
						var eventInfo = RecordManagementHelper.eventFactory.GetInfo(eventId, prop.Repository.Session);
						ret.Add(new EventDate()
						{
							Id = eventId,
							Name = eventInfo.Name,
							Date = prop.GetEventDate(eventId, out DateTime date) ? date : (DateTime?)null,
						});
					}
				}

				return ret;
			}

			public static DispositionDate GetFinalDispositionDate(IRecordPropertiesWrapper prop)
			{
				string name;
				// Only the Confirmed and Partial states produce a result; every other disposition
				// state returns null. Both cases read FinalDisposition from the active schedule.
				switch (prop.DispositionState)
				{
					case Obnevio.RepositoryAccess.Records.DispositionState.Confirmed:
						switch (prop.GetActiveDispositionSchedule().FinalDisposition)
						{
							case Obnevio.RepositoryAccess.Records.DispositionType.Accession:
								// For accession, the label names the accession location when one
								// is known, formatted through ACCESSIONED_TO_FORMATTER. An empty
								// location falls back to the plain ACCESSIONED label.
								var accessionLoc = GetAccessionLocation(prop);
								name = String.IsNullOrEmpty(accessionLoc) 
									? Obnevio.WebAccess.Resources.StringTable.GetString("ACCESSIONED")
									: String.Format(Obnevio.WebAccess.Resources.StringTable.GetString("ACCESSIONED_TO_FORMATTER"), accessionLoc);
								break;
							case Obnevio.RepositoryAccess.Records.DispositionType.Destroy:
								name = Obnevio.WebAccess.Resources.StringTable.GetString("DESTROYED");
								break;
							default:
								name = Obnevio.WebAccess.Resources.StringTable.GetString("INDETERMINATE");
								break;
						}
						// Date is the disposition confirmation date for the Confirmed state.
						return new DispositionDate()
						{
							Name = name,
							Date = prop.DispositionConfirmationDate,
							DispositionState = Obnevio.RepositoryAccess.Records.DispositionState.Confirmed,
						};
					case Obnevio.RepositoryAccess.Records.DispositionState.Partial:
						switch (prop.GetActiveDispositionSchedule().FinalDisposition)
						{
							case Obnevio.RepositoryAccess.Records.DispositionType.Accession:
								name = Obnevio.WebAccess.Resources.StringTable.GetString("PARTIAL_ACCESSION");
								break;
							case Obnevio.RepositoryAccess.Records.DispositionType.Destroy:
								name = Obnevio.WebAccess.Resources.StringTable.GetString("PARTIAL_DESTRUCTION");
								break;
							default:
								name = Obnevio.WebAccess.Resources.StringTable.GetString("INDETERMINATE");
								break;
						}
						// The partial case also reports the disposition confirmation date as its
						// Date.
						return new DispositionDate()
						{
							Name = name,
							Date = prop.DispositionConfirmationDate,
							DispositionState = Obnevio.RepositoryAccess.Records.DispositionState.Partial,
						};
				}
				return null;
			}

			public static Obnevio.RepositoryAccess.Records.DispositionType GetFinalDispositionType(IRecordPropertiesWrapper prop)
			{
				// Checking the id first avoids a schedule lookup when none is active; record
				// series always take this branch.
				if (prop.ActiveDispositionScheduleId <= 0)
					return Obnevio.RepositoryAccess.Records.DispositionType.Indeterminate;
				return prop.GetActiveDispositionSchedule().FinalDisposition;
			}

			public static string GetAccessionLocation(IRecordPropertiesWrapper prop)
			{
				if (prop.ActiveDispositionScheduleId > 0)
				{
					// Returns an empty string unless an active schedule exists and names a
					// positive final location id.
					var FinalLocationId = prop.GetActiveDispositionSchedule().FinalLocationId;
					if (FinalLocationId > 0)
					{
						return RecordManagementHelper.locationFactory.GetInfo(FinalLocationId, prop.Repository.Session).Name;
					}
				}
				return String.Empty;
			}

			public static bool AllowFreeze(IRecordPropertiesWrapper prop)
			{
				// Only freezes whose OriginEntryId is this entry count. Example: an entry whose
				// only listed freeze has a different OriginEntryId still allows freezing, and
				// AllowUnfreeze returns false for it.
				return Obnevio.RepositoryAccess.Records.Freeze.GetFreezes(prop.EntryId, prop.Repository.Session).Where(f => f.OriginEntryId == prop.EntryId).Count() == 0;
			}

			public static bool AllowUnfreeze(IRecordPropertiesWrapper prop)
			{
				// Uses the same filter as AllowFreeze, so for one freeze list exactly one of the
				// two methods returns true.
				return Obnevio.RepositoryAccess.Records.Freeze.GetFreezes(prop.EntryId, prop.Repository.Session).Where(f => f.OriginEntryId == prop.EntryId).Count() > 0;
			}
			#endregion
		}

		#endregion
	}

	#endregion
}
