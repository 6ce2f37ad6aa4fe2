/*
 * Turns resource strings of comma-separated name and tag entries into OCRLanguage and OCRPriority
 * lists, for the current culture and for English, and builds ordered lists for selection. Entries
 * are split on line breaks and tabs, and each entry is parsed by the item's constructor. In the
 * property getters, lookup or parse errors produce empty lists. GetIETFTag searches the localized
 * list first and falls back to English. The two list builders place the first COMMON_LANGUAGES
 * entries ahead of a divider.
 */
namespace Obnevio.WebAccess.Resources
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public static class OCRLocalizationUtil
    {
        /// <summary> OCR Language List </summary>
        private static List<OCRLanguage> m_languages = null;

        /// <summary> OCR Language List Always In English </summary>
        private static List<OCRLanguage> m_languagesEn = null;

        /// <summary> OCR Priority Levels </summary>
        private static List<OCRPriority> m_priorities = null;

        /// <summary> OCR Common Languages in the resources file </summary>
        private static readonly int COMMON_LANGUAGES = 7;
    

        private static List<OCRLanguage> ProcessLanguageString(string languages)
        {
            // Each character of NewLine plus tab is its own separator, so CR, LF and tab all break
            // entries, and RemoveEmptyEntries drops the empty piece left between CR and LF.
            return languages.Split((Environment.NewLine + "\t").ToCharArray(), StringSplitOptions.RemoveEmptyEntries).Select(x => new OCRLanguage(x)).ToList();
        }

        /// <summary>
        /// Returns the list of available Languages.
        /// </summary>
        public static List<OCRLanguage> Languages
        {
            get
            {
                // The list is parsed again on every access, so the field only holds the latest
                // result, and any exception leaves an empty list.
                try
                {
                    m_languages = ProcessLanguageString(StringTable.GetString("OCR_LANGUAGES"));
                }
                catch (Exception)
                {
                    m_languages = new List<OCRLanguage>();
                }

                return m_languages;
            }
        }

        /// <summary>
        /// Returns the list of available Languages in English.
        /// </summary>
        public static List<OCRLanguage> LanguagesInEnglish
        {
            get
            {
                try
                {
                    // The English list is parsed once and cached, and an empty list set by the
                    // catch is non-null, so it stays cached too.
                    if (m_languagesEn == null)
                    {
                        m_languagesEn = StringTable.GetString("OCR_LANGUAGES", "en").Split((Environment.NewLine + "\t").ToCharArray(), StringSplitOptions.RemoveEmptyEntries).Select(x => new OCRLanguage(x)).ToList();
                    }
                }
                catch (Exception)
                {
                    m_languagesEn = new List<OCRLanguage>();
                }

                return m_languagesEn;
            }
        }
    
        /// <summary>
        /// Helper function to retrieve the IETFTag from a Language
        /// </summary>
        /// <param name="inLanguage"></param>
        /// <returns></returns>
        public static string GetIETFTag(string inLanguage)
        {
            // Example: "german" matches an entry "German, de-DE" through the case-insensitive
            // comparison and returns "de-DE", and the English fallback lets a name given in
            // English still resolve under another culture.
            OCRLanguage ocrLanguage = Languages.FirstOrDefault(x => string.Equals(inLanguage, x.Language, StringComparison.InvariantCultureIgnoreCase));
            if (ocrLanguage == null)
            {
                // Try English
                ocrLanguage = LanguagesInEnglish.FirstOrDefault(x => string.Equals(inLanguage, x.Language, StringComparison.InvariantCultureIgnoreCase));
            }

            if (ocrLanguage != null)
            {
                return ocrLanguage.IETFTag;
            }

            // Callers get an empty string rather than null when neither list matches.
            return string.Empty;
        }

        /// <summary>
        /// Returns the list of available Priority Levels.
        /// </summary>
        public static List<OCRPriority> Priorities
        {
            get
            {
               try
                {
                    // Like Languages, this is re-read on every access and falls back to an empty
                    // list on any error.
                    m_priorities = StringTable.GetString("OCR_PRIORITES").Split((Environment.NewLine + "\t").ToCharArray(), StringSplitOptions.RemoveEmptyEntries).Select(x => new OCRPriority(x)).ToList();
                }
                catch (Exception )
                {
                    m_priorities = new List<OCRPriority>();
                }

                return m_priorities;
            }
        }

        public static List<OCRLanguage> GetOCRLanguageList()
        {
            List<OCRLanguage> comboBoxItems = Languages;

            List<OCRLanguage> returnValue = new List<OCRLanguage>();
            // Example: 10 entries give the first 7 sorted by name, then the divider, then the last
            // 3 sorted, 11 items in all; with 7 or fewer entries the divider ends the list, and
            // with none it is the only item.
            returnValue.AddRange(comboBoxItems.Take(COMMON_LANGUAGES).OrderBy(x => x.Language));
            returnValue.Add(new OCRLanguage("———————,-------"));
            returnValue.AddRange(comboBoxItems.Skip(COMMON_LANGUAGES).OrderBy(x => x.Language));

            return returnValue;
        }

        public static List<OCRLanguage> GetShortOCRLanguageList()
        {
            // Unlike the property getters, this has no exception handler, so a failure in the
            // lookup or parsing reaches the caller.
            List<OCRLanguage> comboBoxItems = ProcessLanguageString(StringTable.GetString("OCR_LANGUAGES_SHORT"));

            List<OCRLanguage> returnValue = new List<OCRLanguage>();
            returnValue.AddRange(comboBoxItems.Take(COMMON_LANGUAGES).OrderBy(x => x.Language));
            returnValue.Add(new OCRLanguage("———————,-------"));
            returnValue.AddRange(comboBoxItems.Skip(COMMON_LANGUAGES).OrderBy(x => x.Language));

            return returnValue;
        }


    
    }
}
