/*
 * Expands the auto-name counter token in a string, using the localized token text or the English
 * one from the string table, and takes the value from a counter kept in the database connection's
 * user settings. ReplaceTokens gets the value from GetCount, which caches it in m_count and marks
 * it as used. A later call to UpdateCount advances the stored counter, but only if a value was
 * used since the last update. Until UpdateCount runs, every expansion made by one instance yields
 * the same number.
 */
using System;
using System.Data;
using System.Text;
using System.Text.RegularExpressions;
using Obnevio.WebAccess.Common.UserSettings;
using Obnevio.WebAccess.Common.Util;

namespace Obnevio.WebAccess.Common
{
    public class TokenReplacer
    {
        protected LFSO91Lib.LFDatabase m_db;
        protected UserSettings.UserSettings m_settings;
        /// <summary>
        /// Set by GetCount and cleared by UpdateCount, so the counter is advanced only after a
        /// token was expanded.
        /// </summary>
        protected bool usedCount = false;
        /// <summary>
        /// Holds the cached counter text; it is null until GetCount first reads the setting, and
        /// UpdateCount refreshes it.
        /// </summary>
        protected string m_count;
        
        public TokenReplacer(LFSO91Lib.LFDatabase db)
        {
            m_db = db;
            
            // Takes the settings through the current session object; the other constructor
            // receives the session directly.
            WebAccessSession was = WebAccessSession.GetSessionObject();
            m_settings = was.ConnectionManager.GetUserSettings(m_db);
            usedCount = false;
        }

        public TokenReplacer(LFSO91Lib.LFDatabase db, WebAccessSession was)
        {
            m_db = db;
            m_settings = was.ConnectionManager.GetUserSettings(m_db);
            usedCount = false;
        }

        protected string GetCount()
        {
            usedCount = true;

            // The setting is read only when nothing is cached, so later calls return the same text
            // until UpdateCount refreshes it.
            if (m_count == null)
            {
                string count = m_settings["[SETTINGS]AutonameCounter"];
                // A missing or empty counter starts at 1 and is written back, so the stored value
                // matches the one handed out.
                if (String.IsNullOrEmpty(count))
                {
                    count = "1";
                    m_settings["[SETTINGS]AutonameCounter"] = "1";
                }
                m_count = count;
            }
            return m_count;
        }

        /// <summary>
        /// Call this method to update the count
        /// </summary>
        public void UpdateCount()
        {
            // Does nothing unless GetCount was called since the last update.
            if (usedCount)
            {
                usedCount = false;

                string count = m_settings["[SETTINGS]AutonameCounter"];
                // An empty setting is treated as if 1 had been used, so 2 is stored.
                if (String.IsNullOrEmpty(count))
                {
                    m_settings["[SETTINGS]AutonameCounter"] = "2";
                }
                else
                {
                    // Int32.Parse throws if the stored counter is not an integer.
                    string newCount = (Int32.Parse(count) + 1).ToString();
                    // Keeps leading zeros: "009" becomes 10, diff is 1, and "010" is stored. When
                    // the number gains a digit, as "99" to "100", diff is negative and no zeros
                    // are added.
                    int diff = count.Length - newCount.Length;
                    
                    StringBuilder padding = new StringBuilder();
                    
                    for(int i = 0; i < diff; i++)
                        padding.Append("0");

                    padding.Append(newCount);
                    newCount = padding.ToString();

                    m_settings["[SETTINGS]AutonameCounter"] = newCount;
                }
                
                // Refreshes the cache so the next GetCount returns the new value.
                m_count = m_settings["[SETTINGS]AutonameCounter"];
            }
        }    

        /// <summary>
        /// Scans the input one character at a time and copies it to result. For both token texts,
        /// %(T) and $T$ become the counter, and the escaped %%(T) becomes the literal %(T). After
        /// the scan, a token with a width, such as %(T, 5), can replace the whole result.
        /// </summary>
        public string ReplaceTokens( string originalValue )
        {
            // Null or empty input is returned unchanged and does not touch the counter.
            if(String.IsNullOrEmpty(originalValue))
                return originalValue;

            string result = String.Empty;

            // if the string contains %(TokenText) or with padding %(TokenText, 10), then replace the string
            Regex regEx = null;
            string tokenText = Obnevio.WebAccess.Resources.StringTable.GetString("TOKEN_COUNT_TOKENTEXT");
            string tokenTextEn = Obnevio.WebAccess.Resources.StringTable.GetString("_TOKEN_COUNT_TOKENTEXT_EN");

            for (int ii = 0; ii < originalValue.Length; ii++)
            {
                string subStr = originalValue.Substring(ii);
                
                if(subStr.IndexOf("%%(" + tokenText + ")", System.StringComparison.InvariantCultureIgnoreCase) == 0)
                {
                    // Skips the first % and copies "%(" + token + ")", which is tokenText.Length +
                    // 3 characters. Together with the loop's own increment, ii moves past all
                    // tokenText.Length + 4 characters of the escape.
                    result += subStr.Substring(1, tokenText.Length+3);
                    ii += (tokenText.Length + 3);
                }
                else if (subStr.IndexOf("%(" + tokenText + ")", System.StringComparison.InvariantCultureIgnoreCase) == 0)
                {
                    result += GetCount();
                    // %(token) is tokenText.Length + 3 characters long, and the loop increment
                    // supplies the last step.
                    ii += (tokenText.Length + 2);
                }
                else if (subStr.IndexOf("$" + tokenText + "$", System.StringComparison.InvariantCultureIgnoreCase) == 0)
                {
                    result += GetCount();
                    // $token$ is tokenText.Length + 2 characters long.
                    ii += (tokenText.Length + 1);
                }
                else if (subStr.IndexOf("%%(" + tokenTextEn + ")", System.StringComparison.InvariantCultureIgnoreCase) == 0)
                {
                    result += subStr.Substring(1, tokenTextEn.Length + 3);
                    ii += (tokenTextEn.Length + 3);
                }
                else if (subStr.IndexOf("%(" + tokenTextEn + ")", System.StringComparison.InvariantCultureIgnoreCase) == 0)
                {
                    result += GetCount();
                    ii += (tokenTextEn.Length + 2);
                }
                else if (subStr.IndexOf("$" + tokenTextEn + "$", System.StringComparison.InvariantCultureIgnoreCase) == 0)
                {
                    result += GetCount();
                    ii += (tokenTextEn.Length + 1);
                }
                else
                {
                    result += originalValue[ii];
                }
            }

            // check if we currently have a token / padding pair in our string
            string pattern = @"%\(\s*" + tokenText + @"\s*,\s*(\d+)\s*\)";
            regEx = new Regex( pattern, RegexOptions.IgnoreCase );
            
            Match m = null;                
            if (regEx.IsMatch( originalValue ))
            {
                m = regEx.Match( originalValue ); 
            }

            if (m == null)
            {
                pattern = @"\$\s*" + tokenText + @"\s*,\s*(\d+)\s*\$";
                regEx = new Regex( pattern, RegexOptions.IgnoreCase );
                if (regEx.IsMatch( originalValue ))
                {
                    m = regEx.Match( originalValue );
                    
                }
            }

            if (m != null)
            {
                // found a valid token w/padding pattern
                int maxDigits = int.Parse(m.Groups[1].ToString());
                // Works on originalValue, not on result, so the scanned output is discarded and
                // only matches of this one pattern are replaced. PadLeft pads with spaces, so
                // count "7" with width 3 gives "  7", and a count longer than the width is not
                // shortened.
                result = regEx.Replace( originalValue, GetCount().PadLeft( maxDigits ) );
            }
            
            // English version of auto number count
            pattern = @"%\(\s*" + tokenTextEn + @"\s*,\s*(\d+)\s*\)";
            regEx = new Regex( pattern, RegexOptions.IgnoreCase );
            
            m = null;                
            if (regEx.IsMatch( originalValue ))
            {
                m = regEx.Match( originalValue ); 
            }

            if (m == null)
            {
                pattern = @"\$\s*" + tokenTextEn + @"\s*,\s*(\d+)\s*\$";
                regEx = new Regex( pattern, RegexOptions.IgnoreCase );
                if (regEx.IsMatch( originalValue ))
                {
                    m = regEx.Match( originalValue );
                    
                }
            }

            if (m != null)
            {
                // found a valid token w/padding pattern
                int maxDigits = int.Parse(m.Groups[1].ToString());
                result = regEx.Replace( originalValue, GetCount().PadLeft( maxDigits ) );
            }

            return result;
        }
    }
}
