using LFSO91Lib;
using System;
using System.Collections.Generic;
using Obnevio.DistributedProcessing.Common;
using Obnevio.DistributedProcessing.Modules.OcrLfEntryModuleInterface;
using Web.Util;

namespace Obnevio.WebAccess.Common.DccIntegration
{
    /// <summary>
    /// Helpers that turn web settings and user input into processing-server job values.
    /// </summary>
    public class DpsUtilities
    {
        /// <summary>
        /// Returns the valid OCR language, "(ENGLISH)" will be convertd to ENGLISH
        /// </summary>
        /// <param name="language"></param>
        /// <returns></returns>
        public static string GetLanguage(string language)
        {
            // Null or empty input falls back to English rather than sending an empty language.
            if (String.IsNullOrEmpty(language))
            {
                return "ENGLISH";
            }

            string lang = language.Trim().ToUpperInvariant();
            // Parentheses are stripped only at the ends after trimming and upper-casing, so "
            // (english) " becomes "ENGLISH".
            lang = lang.Trim('(', ')');
            return lang;
        }

        /// <summary>
        /// Maps the stored setting 0, 1 or 2 to an optimization mode; any other value throws
        /// instead of picking a default.
        /// </summary>
        public static OcrEngineOptions.OcrOptimizationMode GetOCROptimizationMode(int ocrOptimizationMode)
        {
            switch (ocrOptimizationMode)
            {
                case 2:
                    //case 2 in wa setting: 2 is best accuracy
                    return OcrEngineOptions.OcrOptimizationMode.BestAccuracy;
                case 1:
                    //case 1 in wa setting: 1 is High accuracy
                    return OcrEngineOptions.OcrOptimizationMode.HighAccuracy;
                case 0:
                    //case 0 in wa setting: 0 is best speed
                    return OcrEngineOptions.OcrOptimizationMode.BestSpeed;
                default:
                    //WA only support case 0, 1, 2 for now
                    throw new ArgumentException("Recieved incorrect ocr optimization mode parameter, " + ocrOptimizationMode + ".");
                    
            }
        }

        /// <summary>
        /// Converts a user-readable string into a list of integers. An example would be:
        ///     "1,3,5-10,20"
        /// This will return a list of int {1,3,5,6,7,8,9,10,20}.
        /// </summary>
        public static List<int> ExpandRange(string range)
        {
            List<int> parsedRange = new List<int>();

            // Seperate parts of the string we need
            List<string> rangesStr = new List<string>(range.Split(','));
            // Empty pieces are dropped, so "1,,3," gives {1,3} rather than a parse error.
            rangesStr = SanitizeTokens(rangesStr);

            // Process each "comma-section"
            foreach (string subRangeStr in rangesStr)
            {
                // A dash splits a section into bounds; empty pieces are dropped, so "-5" is read
                // as the single number 5.
                List<string> numStrs = new List<string>(subRangeStr.Split('-'));
                numStrs = SanitizeTokens(numStrs);
                if (numStrs.Count == 0) continue;

                if (numStrs.Count == 1)
                {
                    // This is just a single number
                    parsedRange.Add(int.Parse(numStrs[0]));
                }
                else if (numStrs.Count == 2)
                {
                    // Getting a range like 3-10
                    int start = int.Parse(numStrs[0]);
                    int end = int.Parse(numStrs[1]);
                    // A reversed range such as "10-3" adds nothing, and duplicates across sections
                    // are kept, so "1-3,2" gives {1,2,3,2}.
                    for (int current = start; current <= end; current++)
                    {
                        parsedRange.Add(current);
                    }
                }
                else
                {
                    // Three or more numbers, as in "1-2-3", cannot form a range.
                    throw new FormatException("Text in field was not in a range format.");
                }
            }
            return parsedRange;
        }

        /// <summary>
        /// Internal utility function used to fillter out empty strings.
        /// </summary>
        private static List<string> SanitizeTokens(List<string> tokens)
        {
            List<string> sanitized = new List<string>();
            foreach (string token in tokens)
            {
                if (!string.IsNullOrWhiteSpace(token)) //it is not null or empty or only white space
                    sanitized.Add(token.Trim());
            }
            return sanitized;
        }
    }
}
