/*
 * Turns resource ids, repository column values and enum values into display text for the current
 * or a given culture. Three resource managers are kept in static fields. Each is created on first
 * read and then reused. GetString sends ids that start with an underscore to the no-translate set
 * and all other ids to the main set. When a lookup yields null or empty, it returns the id itself.
 * The column converters deal with null, DBNull, dates and byte arrays first, then switch on
 * SystemColumn. They pass enum and bool values to private Localize overloads, and those overloads
 * call GetString for most of their text.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Resources;
using System.Threading;
using System.Globalization;
using System.Web;
using Obnevio.RepositoryAccess;
using Web.Util;

namespace Obnevio.WebAccess.Resources
{
    /// <summary>
    /// Localization String Table Definition
    /// </summary>
    public static partial class StringTable
    {

        /// <summary>
        /// Backing fields for the three properties below. Each stays null until its property is
        /// first read, and nothing in this class resets it afterwards.
        /// </summary>
        private static ResourceManager _WAStringsResourceManager;
        private static ResourceManager _WAStringsResourceManagerNoTranslate;
        private static ResourceManager _WALfErrorStringsResourceManager;

        /// <summary>
        /// Main translated string set, used by GetString for every id that does not start with '_'.
        /// </summary>
        private static ResourceManager WAStringsResourceManager
        {
            get
            {
                if (_WAStringsResourceManager == null)
                {
                    // The base name must match the qualified name of a resource embedded in this
                    // same assembly. If no neutral resources are found under it,
                    // ResourceManager.GetString throws MissingManifestResourceException instead of
                    // returning null.
                    _WAStringsResourceManager = new ResourceManager("Obnevio.WebAccess.Resources.WebAccessStrings", Assembly.GetExecutingAssembly());
                }

                return _WAStringsResourceManager;
            }
        }

        /// <summary>
        /// String set that GetString reads for ids beginning with '_'.
        /// </summary>
        private static ResourceManager WAStringsResourceManagerNoTranslate
        {
            get
            {
                if (_WAStringsResourceManagerNoTranslate == null)
                {
                    // The underscore stays part of the key, so "_Foo" is looked up as "_Foo" in
                    // this set.
                    _WAStringsResourceManagerNoTranslate = new ResourceManager("Obnevio.WebAccess.Resources.WebAccessNoTranslateString", Assembly.GetExecutingAssembly());
                }

                return _WAStringsResourceManagerNoTranslate;
            }
        }

        /// <summary>
        /// String set read only by the two GetErrorString overloads, with no underscore routing.
        /// </summary>
        private static ResourceManager WALfErrorStringsResourceManager
        {
            get
            {
                if (_WALfErrorStringsResourceManager == null)
                {
                    _WALfErrorStringsResourceManager = new ResourceManager("Obnevio.WebAccess.Resources.LfErrorStrings", Assembly.GetExecutingAssembly());
                }

                return _WALfErrorStringsResourceManager;
            }
        }

        /// <summary>
        /// Get a translated string from WebAccess resources in combination with the current locale.
        /// </summary>
        /// <param name="resourceId">The resource ID.</param>
        /// <returns>The localized string, or the resource ID if the resource is undefined.</returns>
        public static string GetString(string resourceId)
        {
            // The result depends on the UI culture already set on the calling thread, so a request
            // thread must have its culture assigned before this call.
            return GetString(resourceId, Thread.CurrentThread.CurrentUICulture);
        }

        /// <summary>
        /// Get a translated string from WebAccess resources in combination with the current locale.
        /// </summary>
        /// <param name="resourceId">The resource ID.</param>
        /// <param name="language">The language being used.</param>
        /// <returns>The localized string, or the resource ID if the resource is undefined.</returns>
        public static string GetString(string resourceId, string language)
        {
            // CultureInfo.GetCultureInfo throws CultureNotFoundException for a name it does not
            // know. It does not fall back to the current culture.
            return GetString(resourceId, CultureInfo.GetCultureInfo(language));
        }

        /// <summary>
        /// Get a translated string from WebAccess resources in combination with the specified culture.
        /// This overload is used when the thread cannot be relied upon to have the right culture
        /// (such as when calling from SDNext.)
        /// </summary>
        /// <param name="resourceId">The resource ID.</param>
        /// <param name="cultureInfo">The culture information to use when localizing. Use "en" if performance is important.</param>
        /// <returns>The localized string, or the resource ID if the resource is undefined.</returns>
        public static string GetString(string resourceId, CultureInfo cultureInfo)
        {
            ResourceManager resourceManager;

            // Check for resource ID preceded by underscore. If so, don't translate.
            if (resourceId.Length > 0 && resourceId[0] == '_')
            {
                resourceManager = WAStringsResourceManagerNoTranslate;
            }
            else
            {
                // The lookup falls back per key through parent cultures to the neutral set. For
                // example, "fr-CA" falls back to "fr" and then to the neutral set.
                resourceManager = WAStringsResourceManager;
            }

            // ResourceManager returns null when the key is missing from the culture chain and the
            // neutral set. IsNullOrEmpty also treats a key stored with an empty value as missing.
            string s = resourceManager.GetString(resourceId, cultureInfo);
            if (string.IsNullOrEmpty(s))
            {
                // If the resource ID is undefined, just return the ID. This marks the
                // string with an easy-to-find identifier, and falls back to a usable string
                // for user-defined string attributes (in case they are deleted out of
                // resource files).
                return resourceId;
            }

            return s;
        }

        /// <summary>
        /// Translates LfErrorStrings resource peer to LF error to the appropriate LF error string.
        /// </summary>
        /// <param name="resourceId"> LF resource ID peer to retrieve from the LfErrorStrings resource</param>
        /// <returns> Translated LF error string</returns>
        public static string GetErrorString(string resourceId)
        {          
            // Same id-as-fallback rule as GetString, but it always uses the error string set and
            // the thread's current UI culture.
            string errorString = WALfErrorStringsResourceManager.GetString(resourceId, Thread.CurrentThread.CurrentUICulture);
            if(string.IsNullOrEmpty(errorString))
            {
                return resourceId;
            }

            return errorString;
        }

        /// <summary>
        /// Translates LfErrorStrings resource peer to LF error to the appropriate LF error string.
        /// </summary>
        /// <param name="resourceId"> LF resource ID peer to retrieve from the LfErrorStrings resource</param>
        /// <returns> Translated LF error string</returns>
        public static string GetErrorString(string resourceId, string language)
        {
            // The language name is resolved by CultureInfo.GetCultureInfo, which throws for an
            // unknown name before any lookup happens.
            string errorString = WALfErrorStringsResourceManager.GetString(resourceId, CultureInfo.GetCultureInfo(language));
            if (string.IsNullOrEmpty(errorString))
            {
                return resourceId;
            }

            return errorString;
        }

        /// <summary>
        /// Converts a column datum to a human-readible string.
        /// </summary>
        public static string ColumnToStringByDatum(object datum, string datumString, SystemColumn type, ISessionLocale locale)
        {
            // This runs before the null check, so a signature column always returns the caller's
            // string, even when the datum is null or DBNull. Because of that, the HASSIGNATURE
            // boolean branch in ColumnToString is never reached from this method.
            if (type == SystemColumn.HASSIGNATURE)
            {
                return datumString;
            }

            // Missing values come back as null, not as an empty string, so callers must handle
            // null.
            if ((datum is System.DBNull) || (datum == null))
            {
                return null;
            }

            if (datum.GetType() == typeof(System.DateTime))
            {
                DateTime utc = (DateTime)datum;
                // The seven records-management date columns are formatted as a date only, using
                // the session culture's short date pattern on the stored value with no conversion.
                // Every other date goes through locale.ToLocalTime and gets date and time. For
                // example, patterns "M/d/yyyy" and "h:mm tt" combine into "M/d/yyyy h:mm tt".
                if (IsRMDateColumn(type))
                {
                    CultureInfo culture = locale.Session.Locale;
                    return utc.ToString(culture.DateTimeFormat.ShortDatePattern);
                }
                else
                {
                    return locale.FormatCustom(locale.ToLocalTime(utc), locale.ShortDatePattern + " " + locale.ShortTimePattern);
                }
            }

            // Binary data is never rendered here. The caller's own string for it is returned
            // unchanged.
            if (datum.GetType() == typeof(byte[]))
            {
                return datumString;
            }


            switch (type)
            {
                case SystemColumn.LINKTYPE:
                    // The datum must unbox as EntryType. Otherwise the cast throws
                    // InvalidCastException.
                    return Localize((EntryType)datum);

                case SystemColumn.VERSION:
                    {
                        // A version string supplied by the caller wins. Without one,
                        // ColumnToString reaches its default branch and returns the datum's
                        // ToString.
                        if (!string.IsNullOrEmpty(datumString))
                        {
                            return datumString;
                        }
                        return ColumnToString(datum, type);
                    }

                default:

                    if (type == SystemColumn.ENTRYTYPE)
                    {
                        // knownEntryTypeStrings is a List, so Contains compares case-sensitively
                        // and exactly. "Electronic Document" passes and is localized with the
                        // string as a hint, while "document" in lower case does not pass and is
                        // returned as it is. A listed string still needs a datum that casts to
                        // EntryType.
                        if (knownEntryTypeStrings.Contains(datumString))
                            return LocalizeType((EntryType)datum, datumString);

                        // Otherwise it's probably stored as a string, just return it.
                        // (The getDatum of an attribute cannot know what type the underlying datum is assumed to be).
                        return datumString;
                    }
                    else
                    {
                        // All other columns, including ENTRYTYPE never reaching here, are
                        // formatted by the object overload.
                        return ColumnToString(datum, type);
                    }
            }
        }


        /// <summary>
        /// Checks if a Column is one of the RM specific date fields
        /// </summary>
        private static bool IsRMDateColumn(SystemColumn type)
        {
            // These seven columns are the same seven that ColumnToString formats with
            // ToShortDateString. Keep both lists in step when adding a records-management date
            // column.
            if (type == SystemColumn.CUTOFFDATE ||
               type == SystemColumn.CUTOFFELIGDATE ||
               type == SystemColumn.EVENTDATE ||
               type == SystemColumn.FILINGDATE ||
               type == SystemColumn.FINALDISPOSITIONDATE ||
               type == SystemColumn.LASTREVIEWDATE ||
               type == SystemColumn.NEXTREVIEWDATE)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Reads one cell of a folder listing and formats it, relying on the listing's own string
        /// form for dates and entry types.
        /// </summary>
        public static string ColumnToString(int row, SystemColumn type, FolderListing listing)
        {
            object o = listing.GetDatum(row, type);
            // DBNull becomes null. The value is used without a null check, so GetDatum is expected
            // to return DBNull rather than null for an empty cell.
            if (o is System.DBNull)
            {
                return null;
            }

            if (o.GetType() == typeof(System.DateTime))
            {
                // Dates use the listing's string form, not this class's formatting, so they may
                // differ from the output of ColumnToStringByDatum.
                return listing.GetDatumAsString(row, type);
            }

            switch (type)
            {
                case SystemColumn.LINKTYPE:
                    {
                        return Localize((EntryType)o);
                    }

                // This seems almost worse than just doing a string comparison in a switch...
                // Sadly, you can't do a single range in a case.
                default:
                    {
                        if (type == SystemColumn.ENTRYTYPE)
                        {
                            // The listing's string for the entry type serves both as the
                            // membership key and as the hint passed to LocalizeType. The same
                            // case-sensitive rule applies as in ColumnToStringByDatum.
                            string typeName = listing.GetDatumAsString(row, type);
                            if (knownEntryTypeStrings.Contains(typeName))
                                return LocalizeType((EntryType)o, typeName);

                            // Otherwise it's probably stored as a string, just return it,
                            return typeName;
                        }
                        else
                        {
                            // Non-date, non-entry-type values share the object overload's
                            // formatting.
                            return ColumnToString(o, type);
                        }

                    }
            }
        }


        /// <summary>
        /// Converts a data object from a listing into a string.
        /// </summary>
        /// <param name="o">The object returned from the listing's GetDatum.</param>
        /// <returns>The string corresponding to the datum.</returns>
        public static string ColumnToString(object o, SystemColumn type)
        {
            // A null datum becomes null before any cast. DBNull is handled per case below, and the
            // cases differ between an empty string and null.
            if (o == null)
            {
                return null;
            }

            switch (type)
            {
                case SystemColumn.ENTRYTYPE:
                    {
                        // Both converters above intercept ENTRYTYPE before calling this method, so
                        // this case serves direct callers only. It localizes without any string
                        // hint.
                        return Localize((EntryType)o);
                    }

                case SystemColumn.ISLATESTVERSION:
                case SystemColumn.HASCHILDFOLDERS:
                case SystemColumn.ISINDEXED:
                case SystemColumn.ISNOTINDEXABLE:
                case SystemColumn.ENTRYLINKS:
                case SystemColumn.TAGS:
                case SystemColumn.ISFROZEN:
                case SystemColumn.ISCLOSED:
                case SystemColumn.ISCUTOFF:
                case SystemColumn.ISVITAL:
                case SystemColumn.ISVERSIONED:
                case SystemColumn.ISAUTOVERSIONCHILDREN:
                case SystemColumn.HASSIGNATURE:
                    // For these flag columns DBNull becomes an empty string, while the default
                    // branch returns null for DBNull. A non-DBNull value must unbox as bool.
                    if (!(o is System.DBNull))
                    {
                        return Localize((bool)o);
                    }
                    return "";

                // OcrState
                case SystemColumn.OCRPAGECOUNT:
                    {
                        if (!(o is System.DBNull))
                        {
                            // This column holds an OcrState, not a page count. It is shown as a
                            // localized description such as all, some or none.
                            return Localize((OcrState)o);
                        }
                        return "";
                    }

                // Access rights
                case SystemColumn.ACCESSRIGHTS:
                    {
                        // Any failure while converting or formatting the rights value, including a
                        // bad cast, produces an empty string and is not raised.
                        try
                        {
                            return EntrySecurity.EntryRightsToString((EntryRights)o);
                        }
                        catch (Exception)
                        {
                            return "";
                        }
                    }

                case SystemColumn.DOCSIGNATURECOUNT:
                    {
                        int docsigcount = -1;
                        string docsigcountStr = o.ToString();
                        // Only a positive integer text is shown. For example, "3" gives "3", while
                        // "0", "-1" and non-numeric text give an empty string. TryParse uses the
                        // current culture.
                        if (docsigcountStr.Length > 0 && int.TryParse(docsigcountStr, out docsigcount) && (docsigcount > 0))
                            return docsigcountStr;

                        return "";
                    }

                case SystemColumn.ELECFILESIZE:
                case SystemColumn.TOTALDOCSIZE:
                    {
                        double filesize = -1;
                        string filesizeStr = o.ToString();
                        // The size is parsed as a double with the current culture. Only a value
                        // above zero is passed to Utils.ConvertBytesToString with the argument 2,
                        // so zero, negative or unparsable sizes show as an empty string.
                        if (filesizeStr.Length > 0 && double.TryParse(filesizeStr, out filesize) && (filesize > 0))
                            return Utils.ConvertBytesToString(filesize, 2);

                        return "";
                    }

                case SystemColumn.DISPOSITIONACTION:
                    {
                        if (!(o is System.DBNull))
                        {
                            // A non-DBNull value must unbox as DispositionType and is turned into
                            // a resource key by the matching Localize overload.
                            return Localize((Obnevio.RepositoryAccess.Records.DispositionType)o);
                        }

                        return string.Empty;
                    }

                case SystemColumn.DISPOSITIONTYPE:
                    {
                        if (!(o is System.DBNull))
                        {
                            // A non-DBNull value must unbox as RetentionType and is turned into a
                            // resource key by the matching Localize overload.
                            return Localize((Obnevio.RepositoryAccess.Records.RetentionType)o);
                        }
                        
                        return string.Empty;
                    }

                case SystemColumn.ISDISPOSITIONED:
                    {
                        if (o == null || o is System.DBNull)
                        {
                            return string.Empty;
                        }

                        return Localize((bool)o);
                    }

                // DBNull gives an empty string, zero gives null, and any other count gives its
                // decimal text. For example, 12 gives "12".
                case SystemColumn.PAGECOUNT:
                    {
                        if (o == null || o is System.DBNull)
                        {
                            return string.Empty;
                        }

                        if ((int)o == 0)
                        {
                            return null;
                        }

                        return ((int)o).ToString();
                    }

                case SystemColumn.EVENTDATE:
                case SystemColumn.CUTOFFDATE:
                case SystemColumn.CUTOFFELIGDATE:
                case SystemColumn.LASTREVIEWDATE:
                case SystemColumn.NEXTREVIEWDATE:
                case SystemColumn.FILINGDATE:
                case SystemColumn.FINALDISPOSITIONDATE:
                    {
                        // Both converters above return DateTime values before reaching this
                        // switch, so these cases serve direct callers. ToShortDateString uses the
                        // current thread culture.
                        if (o == null || o is System.DBNull)
                        {
                            return string.Empty;
                        }

                        return ((DateTime)o).ToShortDateString();
                    }

                case SystemColumn.RECORDFOLDERID:
                    // A non-zero id is shown as the localized true text and zero as false. The
                    // value must unbox as int.
                    return Localize((int)o != 0);

                default:
                    // Dates use DateTime.ToString with the current culture's general format, which
                    // includes the time. Other values fall back to ToString.
                    if (o.GetType() == typeof(System.DateTime))
                        return ((DateTime)o).ToString();

                    if (o is System.DBNull)
                    {
                        return null;
                    }

                    return o.ToString();
            }
        }


        /// <summary>
        /// Reads BOOLEAN_TRUE or BOOLEAN_FALSE. If a key is missing, the key itself is shown.
        /// </summary>
        private static string Localize(bool b)
        {
            if (b == false)
            {
                return GetString("BOOLEAN_FALSE");
            }
            else
            {
                return GetString("BOOLEAN_TRUE");
            }
        }

        private static string Localize(OcrState s)
        {
            switch(s)
            {
                case OcrState.ALL:
                    return GetString("OCR_ALLPAGES");
                case OcrState.NOT_APPLICABLE:          
                    // Not applicable is shown as an empty string without any resource lookup.
                    return "";
                case OcrState.NONE:
                    return GetString("OCR_NONE");
                case OcrState.SOME:          
                    return GetString("OCR_SOMEPAGES"); 
            }
            //fall through should work for the other cases.
            return GetString("OCR_" + s.ToString().ToUpper());
        }

        private static string Localize(Obnevio.RepositoryAccess.Records.DispositionType dt)
        {
            switch (dt)
            {
                // Accession, destroy and none use fixed keys. Any other value builds its key from
                // the upper-cased enum name.
                case Obnevio.RepositoryAccess.Records.DispositionType.Accession:
                    return GetString("ACCESSION");

                case Obnevio.RepositoryAccess.Records.DispositionType.Destroy:
                    return GetString("DESTROY");
                
                case Obnevio.RepositoryAccess.Records.DispositionType.None:
                    return GetString("NONE");

            }

            // For a value with no enum name, ToString gives digits, so the key is numeric and
            // comes back unchanged when it is not found.
            return GetString(dt.ToString().ToUpper());
        }

        private static string Localize(Obnevio.RepositoryAccess.Records.RetentionType rt)
        {
            switch (rt)
            {
                case Obnevio.RepositoryAccess.Records.RetentionType.Event:
                    return GetString("EVENT");

                case Obnevio.RepositoryAccess.Records.RetentionType.Interval:
                    return GetString("INTERVAL");

                case Obnevio.RepositoryAccess.Records.RetentionType.IntervalOrEvent:
                    // The key here is INTERVALANDEVENT, not the upper-cased enum name, so this
                    // case cannot be dropped in favour of the fallback below.
                    return GetString("INTERVALANDEVENT");
                
                case Obnevio.RepositoryAccess.Records.RetentionType.LinkedDisposition:
                    return GetString("LINKEDDISPOSITION");
                
                case Obnevio.RepositoryAccess.Records.RetentionType.Superseded:
                    return GetString("SUPERSEDED");
                
                case Obnevio.RepositoryAccess.Records.RetentionType.Time:
                    return GetString("TIME");

                case Obnevio.RepositoryAccess.Records.RetentionType.TimeAndEvent:
                    return GetString("TIMEANDEVENT");

                case Obnevio.RepositoryAccess.Records.RetentionType.Unknown:
                    return GetString("UNKNOWN");

            }

            // Unlisted values use their upper-cased name as the key and get the id-as-text
            // fallback from GetString.
            return GetString(rt.ToString().ToUpper());
        }

        /// <summary>
        /// Localize the Entry Type
        /// </summary>
        private static string Localize(EntryType type)
        {
            string result = "";

            // The four listed types are localized. Any other value, including a named Page value
            // if the enum has one, returns the raw enum name without any resource lookup.
            switch (type)
            {
                case EntryType.ENTRY_TYPE_DOCUMENT:

                    result = GetString("ENTRY_TYPE_DOCUMENT");
                    break;

                case EntryType.ENTRY_TYPE_SHORTCUT:

                    result = GetString("ENTRY_TYPE_SHORTCUT");
                    break;

                case EntryType.ENTRY_TYPE_FOLDER:

                    result = GetString("ENTRY_TYPE_FOLDER");
                    break;

                case EntryType.ENTRY_TYPE_SERIES:

                    result = GetString("ENTRY_TYPE_SERIES");
                    break;
                default:
                    result = type.ToString();
                    break;
            }

            return result;
        }

        /// <summary>
        /// Localize the Entry Type, using a typeSuggestion that may correct an otherwise incorrect entry type.
        /// </summary>
        private static string LocalizeType(EntryType type, string typeSuggestion)
        {
            string result = "";

            switch (type)
            {
                case EntryType.ENTRY_TYPE_DOCUMENT:

                    // We suggest to the user the entry type as electronic document, but if we observe the string document,
                    // we don't trust the EntryType since it's been observed that the MOR COM Object sometimes serializes electronic
                    // documents as type document.
                    if (string.Equals(typeSuggestion, GetString("ELECTRONIC_DOCUMENT", "en"), StringComparison.OrdinalIgnoreCase))
                    {
                        result = GetString("ELECTRONIC_DOCUMENT");
                    }
                    else
                    {
                        result = GetString("ENTRY_TYPE_DOCUMENT");
                    }

                    break;

                case EntryType.ENTRY_TYPE_SHORTCUT:

                    result = GetString("ENTRY_TYPE_SHORTCUT");
                    break;

                case EntryType.ENTRY_TYPE_FOLDER:

                    result = GetString("ENTRY_TYPE_FOLDER");
                    break;

                case EntryType.ENTRY_TYPE_SERIES:

                    result = GetString("ENTRY_TYPE_SERIES");
                    break;
                default:
                    result = type.ToString();
                    break;
            }

            return result;
        }

        /// <summary>
        /// Localize a system column type.
        /// NB: this could be entirely obviated by having the ResX keys match the SystemColumn enumerationum entries perfectly.
        /// </summary>
        public static string Localize(SystemColumn ct)
        {
            // Every listed case reads "COLUMN_" followed by the member name. The fallback builds
            // the same key, so a new member needs only a matching resource to be localized.
            switch (ct)
            {
                case SystemColumn.NONE:
                    return GetString("COLUMN_NONE");
                case SystemColumn.ID:
                    return GetString("COLUMN_ID");
                case SystemColumn.NAME:
                    return GetString("COLUMN_NAME");
                case SystemColumn.TEMPLATENAME:
                    return GetString("COLUMN_TEMPLATENAME");
                case SystemColumn.VOLUMENAME:
                    return GetString("COLUMN_VOLUMENAME");
                case SystemColumn.LINKTO:
                    return GetString("COLUMN_LINKTO");
                case SystemColumn.FLAGS:
                    return GetString("COLUMN_FLAGS");
                case SystemColumn.CREATIONDATE:
                    return GetString("COLUMN_CREATIONDATE");
                case SystemColumn.LASTMODIFIED:
                    return GetString("COLUMN_LASTMODIFIED");
                case SystemColumn.PAGECOUNT:
                    return GetString("COLUMN_PAGECOUNT");
                case SystemColumn.HIGHESTPAGE:
                    return GetString("COLUMN_HIGHESTPAGE");
                case SystemColumn.MIMETYPE:
                    return GetString("COLUMN_MIMETYPE");
                case SystemColumn.EXTENSION:
                    return GetString("COLUMN_EXTENSION");
                case SystemColumn.ACCESSRIGHTS:
                    return GetString("COLUMN_ACCESSRIGHTS");
                case SystemColumn.LINKTYPE:
                    return GetString("COLUMN_LINKTYPE");
                case SystemColumn.VOLUMEID:
                    return GetString("COLUMN_VOLUMEID");
                case SystemColumn.TEMPLATEID:
                    return GetString("COLUMN_TEMPLATEID");
                case SystemColumn.OCRPAGECOUNT:
                    return GetString("COLUMN_OCRPAGECOUNT");
                case SystemColumn.VERSION:
                    return GetString("COLUMN_VERSION");
                case SystemColumn.ISLATESTVERSION:
                    return GetString("COLUMN_ISLATESTVERSION");
                case SystemColumn.HASCHILDFOLDERS:
                    return GetString("COLUMN_HASCHILDFOLDERS");
                case SystemColumn.PARENTID:
                    return GetString("COLUMN_PARENTID");
                case SystemColumn.PATH:
                    return GetString("COLUMN_PATH");
                case SystemColumn.HITCOUNT:
                    return GetString("COLUMN_HITCOUNT");
                case SystemColumn.DISPLAYNAME:
                    return GetString("COLUMN_DISPLAYNAME");
                case SystemColumn.ENTRYTYPE:
                    return GetString("COLUMN_ENTRYTYPE");
                case SystemColumn.ISINDEXED:
                    return GetString("COLUMN_ISINDEXED");
                case SystemColumn.CREATORSID:
                    return GetString("COLUMN_CREATORSID");
                case SystemColumn.COLOR:
                    return GetString("COLUMN_COLOR");
                case SystemColumn.LANGUAGE:
                    return GetString("COLUMN_LANGUAGE");
                case SystemColumn.ENTRYLINKS:
                    return GetString("COLUMN_ENTRYLINKS");
                case SystemColumn.TAGS:
                    return GetString("COLUMN_TAGS");
                case SystemColumn.UUID:
                    return GetString("COLUMN_UUID");
                case SystemColumn.ELECFILESIZE:
                    return GetString("COLUMN_ELECFILESIZE");
                case SystemColumn.CREATORNAME:
                    return GetString("COLUMN_CREATORNAME");
                case SystemColumn.PLOCKOWNERNAME:
                    return GetString("COLUMN_PLOCKOWNERNAME");
                case SystemColumn.PLOCKOWNERSID:
                    return GetString("COLUMN_PLOCKOWNERSID");
                case SystemColumn.PLOCKCOMMENT:
                    return GetString("COLUMN_PLOCKCOMMENT");
                case SystemColumn.ISNOTINDEXABLE:
                    return GetString("COLUMN_ISNOTINDEXABLE");
                case SystemColumn.COMMENT:
                    return GetString("COLUMN_COMMENT");
                case SystemColumn.LOCKOWNERNAME:
                    return GetString("COLUMN_LOCKOWNERNAME");
                case SystemColumn.LOCKOWNERSID:
                    return GetString("COLUMN_LOCKOWNERSID");
                case SystemColumn.LOCKTYPE:
                    return GetString("COLUMN_LOCKTYPE");
                case SystemColumn.RECORDFOLDERID:
                    return GetString("COLUMN_RECORDFOLDERID");
                case SystemColumn.SERIESCODE:
                    return GetString("COLUMN_SERIESCODE");
                case SystemColumn.CUTOFFCYCLE:
                    return GetString("COLUMN_CUTOFFCYCLE");
                case SystemColumn.REVIEWCYCLE:
                    return GetString("COLUMN_REVIEWCYCLE");
                case SystemColumn.LOCATIONNAME:
                    return GetString("COLUMN_LOCATIONNAME");
                case SystemColumn.RETENTIONSCHEDULE:
                    return GetString("COLUMN_RETENTIONSCHEDULE");
                case SystemColumn.CUTOFFCRITERION:
                    return GetString("COLUMN_CUTOFFCRITERION");
                case SystemColumn.EVENTDATE:
                    return GetString("COLUMN_EVENTDATE");
                case SystemColumn.CUTOFFDATE:
                    return GetString("COLUMN_CUTOFFDATE");
                case SystemColumn.CUTOFFELIGDATE:
                    return GetString("COLUMN_CUTOFFELIGDATE");
                case SystemColumn.LASTREVIEWDATE:
                    return GetString("COLUMN_LASTREVIEWDATE");
                case SystemColumn.NEXTREVIEWDATE:
                    return GetString("COLUMN_NEXTREVIEWDATE");
                case SystemColumn.ISFROZEN:
                    return GetString("COLUMN_ISFROZEN");
                case SystemColumn.ISCLOSED:
                    return GetString("COLUMN_ISCLOSED");
                case SystemColumn.ISCUTOFF:
                    return GetString("COLUMN_ISCUTOFF");
                case SystemColumn.ISVITAL:
                    return GetString("COLUMN_ISVITAL");
                case SystemColumn.DISPOSITIONTYPE:
                    return GetString("COLUMN_DISPOSITIONTYPE");
                case SystemColumn.LOCATION:
                    return GetString("COLUMN_LOCATION");
                case SystemColumn.DISPOSITIONACTION:
                    return GetString("COLUMN_DISPOSITIONACTION");
                case SystemColumn.OWNERSID:
                    return GetString("COLUMN_OWNERSID");
                case SystemColumn.OWNERNAME:
                    return GetString("COLUMN_OWNERNAME");
                case SystemColumn.FILINGDATE:
                    return GetString("COLUMN_FILINGDATE");
                case SystemColumn.FINALDISPOSITIONDATE:
                    return GetString("COLUMN_FINALDISPOSITIONDATE");
                case SystemColumn.FILTEREXPRESSION:
                    return GetString("COLUMN_FILTEREXPRESSION");
                case SystemColumn.DOESINHERITFILTER:
                    return GetString("COLUMN_DOESINHERITFILTER");
                case SystemColumn.ETAG:
                    return GetString("COLUMN_ETAG");
                case SystemColumn.MODIFIERNAME:
                    return GetString("COLUMN_MODIFIERNAME");
                case SystemColumn.MODIFIERSID:
                    return GetString("COLUMN_MODIFIERSID");
                case SystemColumn.FEATURERIGHTS:
                    return GetString("COLUMN_FEATURERIGHTS");
                case SystemColumn.TOTALDOCSIZE:
                    return GetString("COLUMN_TOTALDOCSIZE");
                case SystemColumn.RELEVANCERANKING:
                    return GetString("COLUMN_RELEVANCERANKING");
                case SystemColumn.ISVERSIONED:
                    return GetString("COLUMN_ISVERSIONED");
                case SystemColumn.ISCHECKEDOUT:
                    return GetString("COLUMN_ISCHECKEDOUT");
                case SystemColumn.CHECKEDOUTBYNAME:
                    return GetString("COLUMN_CHECKEDOUTBYNAME");
                case SystemColumn.CHECKEDOUTBYSID:
                    return GetString("COLUMN_CHECKEDOUTBYSID");
                case SystemColumn.LATESTREVISION:
                    return GetString("COLUMN_LATESTREVISION");
                case SystemColumn.CLASSIFICATIONLEVEL:
                    return GetString("COLUMN_CLASSIFICATIONLEVEL");
                case SystemColumn.CLASSIFICATIONLEVELNAME:
                    return GetString("COLUMN_CLASSIFICATIONLEVELNAME");
                case SystemColumn.ISAUTOVERSIONCHILDREN:
                    return GetString("COLUMN_ISAUTOVERSIONCHILDREN");
                case SystemColumn.EDOCLASTMODIFIED:
                    return GetString("COLUMN_EDOCLASTMODIFIED");
                case SystemColumn.DOCSIGNATURECOUNT:
                    return GetString("COLUMN_DOCSIGNATURECOUNT");
                case SystemColumn.ISDISPOSITIONED:
                    return GetString("COLUMN_ISDISPOSITIONED");
                case SystemColumn.HASEDOC:
                    return GetString("COLUMN_HASEDOC");
                case SystemColumn.HASTEXT:
                    return GetString("COLUMN_HASTEXT");
                case SystemColumn.HASIMAGE:
                    return GetString("COLUMN_HASIMAGE");
                case SystemColumn.HASTHUMBNAIL:
                    return GetString("COLUMN_HASTHUMBNAIL");
                case SystemColumn.HASLOCATION:
                    return GetString("COLUMN_HASLOCATION");
                case SystemColumn.HASSIGNATURE:
                    return GetString("COLUMN_HASSIGNATURE");
                case SystemColumn.TEMPLATECOLOR:
                    return GetString("COLUMN_TEMPLATECOLOR");
                case SystemColumn.CHECKEDOUTBYNAME2:
                    return GetString("COLUMN_CHECKEDOUTBYNAME2");
                case SystemColumn.CHECKEDOUTBYSID2:
                    return GetString("COLUMN_CHECKEDOUTBYSID2");
                case SystemColumn.UAREAENTRYMODIFIED:
                    return GetString("COLUMN_UAREAENTRYMODIFIED");
                case SystemColumn.UAREAENTRYCOMMENT:
                    return GetString("COLUMN_UAREAENTRYCOMMENT");
                case SystemColumn.UAREAENTRYPOS:
                    return GetString("COLUMN_UAREAENTRYPOS");
                case SystemColumn.UAREAENTRYDATA:
                    return GetString("COLUMN_UAREAENTRYDATA");
                case SystemColumn.REVIEWINTERVAL:
                    return GetString("COLUMN_REVIEWINTERVAL");
                case SystemColumn.REVIEWINTERVALUNIT:
                    return GetString("COLUMN_REVIEWINTERVALUNIT");
                case SystemColumn.RECYCLEDBY:
                    return GetString("COLUMN_RECYCLEDBY");
                case SystemColumn.RECYCLEDATE:
                    return GetString("COLUMN_RECYCLEDATE");
                case SystemColumn.GEOGRAPHYTEXT:
                    return GetString("COLUMN_GEOGRAPHYTEXT");

            }

            // Return a localization error piece value.  This will at least be handled as a localized string.
            return GetString("COLUMN_" + ct.ToString().ToUpper());
        }

        /// <summary>
        /// Header text for recycle-bin columns follows the same rule with the "RBCOLUMN_" prefix.
        /// Each listed case matches the key the fallback would build.
        /// </summary>
        public static string Localize(RecycleBinColumn ct)
        {
            switch (ct)
            {
                case RecycleBinColumn.CREATEDDATETIME:
                    return GetString("RBCOLUMN_CREATEDDATETIME");
                case RecycleBinColumn.DELETEDDATETIME:
                    return GetString("RBCOLUMN_DELETEDDATETIME");
                case RecycleBinColumn.DELETERNAME:
                    return GetString("RBCOLUMN_DELETERNAME");
                case RecycleBinColumn.DELETERSID:
                    return GetString("RBCOLUMN_DELETERSID");
                case RecycleBinColumn.EDOCMIMETYPE:
                    return GetString("RBCOLUMN_EDOCMIMETYPE");
                case RecycleBinColumn.EXTENSION:
                    return GetString("RBCOLUMN_EXTENSION");
                case RecycleBinColumn.FILEID:
                    return GetString("RBCOLUMN_FILEID");
                case RecycleBinColumn.FILESIZE:
                    return GetString("RBCOLUMN_FILESIZE");
                case RecycleBinColumn.GUID:
                    return GetString("RBCOLUMN_GUID");
                case RecycleBinColumn.ID:
                    return GetString("RBCOLUMN_ID");
                case RecycleBinColumn.INDEXID:
                    return GetString("RBCOLUMN_INDEXID");
                case RecycleBinColumn.NAME:
                    return GetString("RBCOLUMN_NAME");
                case RecycleBinColumn.OBJECTTYPE:
                    return GetString("RBCOLUMN_OBJECTTYPE");
                case RecycleBinColumn.PAGECOUNT:
                    return GetString("RBCOLUMN_PAGECOUNT");
                case RecycleBinColumn.PAGENUMBER:
                    return GetString("RBCOLUMN_PAGENUMBER");
                case RecycleBinColumn.PARENTPATH:
                    return GetString("RBCOLUMN_PARENTPATH");
                case RecycleBinColumn.TYPE:
                    return GetString("RBCOLUMN_TYPE");
            }
            // An unlisted member resolves through the same prefixed key and, if absent, shows the
            // key itself.
            return GetString("RBCOLUMN_" + ct.ToString().ToUpper());
        }

        // We don't have any information about the entrytype that
        // would have allowed us to associate "Electronic Document" with Document category.
        static List<string> knownEntryTypeStrings = new List<string>(new string[] {"Document", "Folder", "Shortcut", "Page", "Record Series", "Electronic Document"});

    }
}
