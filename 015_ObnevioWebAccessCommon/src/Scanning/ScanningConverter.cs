/*
 * Maps values from the LFSO91Lib COM library into the scanning layer's own types: field and entry
 * type codes, a full path into its folder part, COM error codes into the CR error range, and
 * access rights into field security flags. ScanningEntry uses these mappings when it wraps COM
 * entries.
 */
using System;
namespace Obnevio.WebAccess.Common.Scanning
{
	public static class ScanningConverter
	{
		public static ScanningFieldType Convert(LFSO91Lib.Field_Type type)
		{
			LFSO91Lib.Field_Type field_Type = type;
			switch (field_Type)
			{
			case (LFSO91Lib.Field_Type)2:
				return ScanningFieldType.List;
			case (LFSO91Lib.Field_Type)3:
				return ScanningFieldType.Numeric;
			case (LFSO91Lib.Field_Type)4:
				return ScanningFieldType.Long;
			case (LFSO91Lib.Field_Type)5:
				return ScanningFieldType.Short;
			case (LFSO91Lib.Field_Type)6:
				return ScanningFieldType.Date;
			case (LFSO91Lib.Field_Type)7:
				return ScanningFieldType.DateTime;
			case (LFSO91Lib.Field_Type)8:
				return ScanningFieldType.Time;
			case (LFSO91Lib.Field_Type)9:
				return ScanningFieldType.Binary;
			}
			// Codes 2 through 9 each have their own mapping, and every other code falls back to
			// String.
			return ScanningFieldType.String;
		}
		public static ScanningEntryType Convert(LFSO91Lib.Entry_Type type)
		{
			// Because of the shift by 2, entry type -2 gives Document and 0 gives Folder; anything
			// else gives Other.
			switch ((int)type + 2)
			{
			case 0:
				return ScanningEntryType.Document;
			case 2:
				return ScanningEntryType.Folder;
			}
			return ScanningEntryType.Other;
		}
		public static string ConvertFullPathToEntryPath(string fullPath)
		{
			// Keeps everything up to and including the last backslash, so \A\Doc gives \A\ and
			// \Doc gives \. A name with no backslash gives an empty string, and so does the lone
			// root \.
			string entryPath = fullPath;
			int separatorIndex = entryPath.LastIndexOf('\\');
			if (separatorIndex != 0 || separatorIndex + 1 < entryPath.Length)
			{
				entryPath = entryPath.Remove(separatorIndex + 1);
			}
			else
			{
				if (separatorIndex == 0 && entryPath.Length == 1)
				{
					entryPath = string.Empty;
				}
			}
			return entryPath;
		}
		public static int ConvertToCrError(int errorCode)
		{
			// Shifts a raw COM error code into ScanningCrErrorEnum numbering, using the same
			// offset that ScanningResult uses.
			return (int)(errorCode - 3221487616L);
		}
		public static ScanningFieldSecurity Convert(LFSO91Lib.LFTemplateField field, LFSO91Lib.LFEffectiveRights rights)
		{
			// Starts empty and adds Read, Create and Edit independently, so any combination of
			// them can result.
			ScanningFieldSecurity scanningFieldSecurity = ScanningFieldSecurity.None;
			if (rights.get_HasRight((LFSO91Lib.Access_Right)1))
			{
				scanningFieldSecurity |= ScanningFieldSecurity.Read;
			}
			if (rights.get_HasRight((LFSO91Lib.Access_Right)4))
			{
				scanningFieldSecurity |= ScanningFieldSecurity.Create;
			}
			if (rights.get_HasRight((LFSO91Lib.Access_Right)2))
			{
				scanningFieldSecurity |= ScanningFieldSecurity.Edit;
			}
			return scanningFieldSecurity;
		}
	}
}
