namespace Obnevio.WebAccess.Resources
{
    using System;
    using System.Text.RegularExpressions;

    public class OCRLanguage
    {
        /// <summary>
        /// Gets the Language from the Language,Tag string.
        /// </summary>
        public string Language;

        /// <summary>
        /// Gets the Tag from the Language,Tag string.
        /// </summary>
        public string IETFTag;

        /// <summary>
        /// Construct an OCRLanguage object given the Language,Tag string.
        /// </summary>
        public OCRLanguage(string languageAndTag)
        {
            // Accepts either the Latin comma or the Arabic comma as the separator. The first group
            // is greedy, so the split happens at the last separator in the string.
            Regex regex = new Regex("(.*)(،|,)(.*)");
            Match match = regex.Match(languageAndTag);
            // Three groups plus the whole match always give four groups, even when the match
            // fails. In that case Language and IETFTag end up empty instead of this throwing.
            if (match.Groups.Count != 4)
            {
                throw new ArgumentException(string.Format("OCR Language string '{0}' does not follow the expected format, 'Language,Tag'.", languageAndTag));
            }

            Language = match.Groups[1].Value.Trim();
            IETFTag = match.Groups[3].Value.Trim();
        }
    }

    public class OCRPriority
    {
        /// <summary>
        /// Gets the Priority from the Priority,PriorityLevel string.
        /// </summary>
        public string Priority;

        /// <summary>
        /// Gets the PriorityLevel from the Priority,PriorityLevel string.
        /// </summary>
        public int PriorityLevel;

        /// <summary>
        /// Construct an OCRPriority object given Priority,PriorityLevel string.
        /// </summary>
        public OCRPriority(string values)
        {
            string[] priorityValues = values.Split(",".ToCharArray());

            // Only trailing newline characters are removed. Spaces and any text after a second
            // comma are kept or ignored as they stand.
            this.Priority = priorityValues[0].TrimEnd(Environment.NewLine.ToCharArray()) ;

            // A level that is missing or not an integer falls back to 1. With no comma at all,
            // indexing [1] throws, and the Priorities getter turns that into an empty list.
            if (!int.TryParse(priorityValues[1].TrimEnd(Environment.NewLine.ToCharArray()), out this.PriorityLevel))
            {
                this.PriorityLevel = 1;
            }
        }
    }
}
