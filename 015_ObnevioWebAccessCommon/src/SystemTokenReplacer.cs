using System;
using System.Collections.Generic;
using System.Linq;
using LFSO91Lib;
using Obnevio.WebAccess.Common.Imaging;
using System.Text.RegularExpressions;

namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// Performs system token substitutions
    /// </summary>
    public class SystemTokenReplacer
    {
        /// <summary>
        /// Shared by all replacement methods, so only one thread at a time uses the substitution
        /// engine.
        /// </summary>
        internal static readonly object TokenLock = new object();

        /// <summary>
        /// This method is used to replace system tokens in a string.  
        /// Pass into this method strings like "Wassup %UserName%! Today is %Date%!"
        /// </summary>
        /// <param name="s">String to replace system tokens in</param>
        /// <param name="repo">LFDatabase repo object</param>
        /// <returns>String with system tokens replaced</returns>
        public static string RemoveSystemTokens(LFDatabase repo, string s)
        {
            try
            {
                // Any failure in setup, such as a null string or a repository call that throws,
                // returns the input unchanged.
                string retStr = string.Copy(s);

                LFFolder rootFolder = repo.RootFolder;

                // The order matters because each match is replaced in turn. "DateTime" is handled
                // before "Date" and "Time", so the longer token is consumed first.
                string[] tokenArray = { "UserName", "DateTime", "Date", "Time", "%%" };
                List<TokenSubstitutionPattern> tspArray = new List<TokenSubstitutionPattern>();
                foreach (string tok in tokenArray)
                {
                    tspArray.Add(new TokenSubstitutionPattern(tok));
                }

                // A new engine is built and its system tokens are registered under the lock for
                // every call. Nothing is cached across calls.
                lock (TokenLock)
                {
                    LFTokenSubstitutionEngine sub = new LFTokenSubstitutionEngine();
                    sub.RegisterSystemTokens();
                    LFConnection conn = repo.CurrentConnection;
                    LFLocale locale = conn.Locale;

                    //Here we want to delegate the parameter types to 'object' so COM will marshal everything
                    //We're doing this so we don't need an overload per permutation of parameters

                    LFTokenSubstitutionContext tsc = sub.GetDefaultContext(conn, rootFolder, rootFolder.ParentFolder);
                    // Each token is tried in four spellings: English, localized, and the older
                    // English and localized forms. All four are replaced case-insensitively.
                    foreach (TokenSubstitutionPattern tsp in tspArray)
                    {
                        try
                        {
                            //Standard substitutions
                            string resolvedString = sub.SubstituteTokens(tsp.TokenEN, tsc, locale);

                            Regex regEx = new Regex(tsp.PatternEN, RegexOptions.IgnoreCase);
                            // Regex.Replace treats a "$" in the resolved value as a substitution
                            // reference. A value containing "$" may therefore come out changed.
                            retStr = regEx.Replace(retStr, resolvedString);

                            resolvedString = sub.SubstituteTokens(tsp.TokenLocalized, tsc, locale);

                            regEx = new Regex(tsp.PatternLocalized, RegexOptions.IgnoreCase);
                            retStr = regEx.Replace(retStr, resolvedString);

                            resolvedString = sub.SubstituteTokens(tsp.TokenOldEN, tsc, locale);

                            regEx = new Regex(tsp.PatternOldEN, RegexOptions.IgnoreCase);
                            retStr = regEx.Replace(retStr, resolvedString);

                            resolvedString = sub.SubstituteTokens(tsp.TokenOldLocalized, tsc, locale);

                            regEx = new Regex(tsp.PatternOldLocalized, RegexOptions.IgnoreCase);
                            retStr = regEx.Replace(retStr, resolvedString);
                        }
                        catch (Exception)
                        {
                        }
                    }
                }

                return retStr;
            }
            catch (Exception)
            {
                return s;
            }
        }

        /// <summary>
        /// This method is used to replace system tokens in a string for file/printing purposes
        /// Pass into this method strings like "Wassup %UserName%! Today is %Date%!"
        /// </summary>
        /// <param name="repo">LFDatabase repo object</param>
        /// <param name="parentFolID">ID of the parent folder of the doc object</param>
        /// <param name="fileName">The file name</param>
        /// <returns>String with command characters replaced</returns>
        public static string ReplaceTokensInFileName(LFDatabase repo, Int32 parentFolID, string fileName)
        {
            try
            {
                string retStr = string.Copy(fileName);

                // File names also get document-related tokens. The context is built with no entry
                // and with the given parent folder, so the parent tokens describe that folder.
                string[] tokenArray = { "UserName", "DateTime", "Date", "Time", "%%", "GCount", "ParentName", "ParentId" };
                List<TokenSubstitutionPattern> tspArray = new List<TokenSubstitutionPattern>();
                foreach (string tok in tokenArray)
                {
                    tspArray.Add(new TokenSubstitutionPattern(tok));
                }

                lock (TokenLock)
                {
                    LFTokenSubstitutionEngine sub = new LFTokenSubstitutionEngine();
                    sub.RegisterSystemTokens();
                    LFConnection conn = repo.CurrentConnection;
                    LFLocale locale = conn.Locale;

                    //Here we want to delegate the parameter types to 'object' so COM will marshal everything
                    //We're doing this so we don't need an overload per permutation of parameters

                    LFFolder parentFolder = (LFFolder)repo.GetEntryByID(parentFolID);
                    LFTokenSubstitutionContext tsc = sub.GetDefaultContext(conn, null, parentFolder);
                    foreach (TokenSubstitutionPattern tsp in tspArray)
                    {
                        try
                        {
                            string resolvedString = sub.SubstituteTokens(tsp.TokenEN, tsc, locale);

                            Regex regEx = new Regex(tsp.PatternEN, RegexOptions.IgnoreCase);
                            retStr = regEx.Replace(retStr, resolvedString);

                            resolvedString = sub.SubstituteTokens(tsp.TokenLocalized, tsc, locale);

                            regEx = new Regex(tsp.PatternLocalized, RegexOptions.IgnoreCase);
                            retStr = regEx.Replace(retStr, resolvedString);

                            resolvedString = sub.SubstituteTokens(tsp.TokenOldEN, tsc, locale);

                            regEx = new Regex(tsp.PatternOldEN, RegexOptions.IgnoreCase);
                            retStr = regEx.Replace(retStr, resolvedString);

                            resolvedString = sub.SubstituteTokens(tsp.TokenOldLocalized, tsc, locale);

                            regEx = new Regex(tsp.PatternOldLocalized, RegexOptions.IgnoreCase);
                            retStr = regEx.Replace(retStr, resolvedString);
                        }
                        catch (Exception ex) 
                        { 
                        }
                    }
                }

                return retStr;
            }
            catch (Exception)
            {
                return fileName;
            }
        }

        /// <summary>
        /// Method to replace tokens in tag watermarks
        /// </summary>
        /// <param name="curDoc">LFDoc object</param>
        /// <param name="inString">String that already has printerdata tokens replaced</param>
        /// <returns>inString with tag watermark tokens replaced with meta data</returns>
        public static string ReplaceTokensInTagWatermarkByDocument(LFDocument curDoc, string inString)
        {
            string origText = string.Copy(inString);

            //For each "%%", replace with a special CHAR so that all remaining % characters can be replaced.
            origText = origText.Replace("%%", "\u0380");
            try
            {
                //Parameters:
                //%%, 
                //Date, Time, UserName, DateTime, 
                //GCount, ParentName, ParentId,
                //Name, Id

                LFDatabase repo = curDoc.Database;
                LFConnection conn = repo.CurrentConnection;
                TokenReplacer tr = new TokenReplacer(repo);

                // TokenReplacer runs before the system tokens are handled. "%%" is left out of
                // this token list because it is already protected by the placeholder.
                origText = tr.ReplaceTokens(origText);

                
                // "Name" and "Id" come after "ParentName" and "ParentId", so the longer tokens are
                // replaced before the shorter ones could match inside them.
                string[] tokenArray = { "UserName", "DateTime", "Date", "Time", "GCount", "ParentName", "ParentId", "Name", "Id" };
                List<TokenSubstitutionPattern> tspArray = new List<TokenSubstitutionPattern>();
                foreach (string tok in tokenArray)
                {
                    tspArray.Add(new TokenSubstitutionPattern(tok));
                }

                lock (TokenLock)
                {
                    LFTokenSubstitutionEngine sub = new LFTokenSubstitutionEngine();
                    sub.RegisterSystemTokens();
                    // The context here is the document and its parent folder, so Name, Id and the
                    // parent tokens describe this document.
                    LFTokenSubstitutionContext tsc = sub.GetDefaultContext(conn, curDoc, curDoc.ParentFolder);
                    LFLocale locale = conn.Locale;

                    foreach (TokenSubstitutionPattern tsp in tspArray)
                    {
                        try
                        {
                            //Standard substitutions
                            string resolvedString = sub.SubstituteTokens(tsp.TokenEN, tsc, locale);

                            Regex regEx = new Regex(tsp.PatternEN, RegexOptions.IgnoreCase);
                            origText = regEx.Replace(origText, resolvedString);

                            resolvedString = sub.SubstituteTokens(tsp.TokenLocalized, tsc, locale);

                            regEx = new Regex(tsp.PatternLocalized, RegexOptions.IgnoreCase);
                            origText = regEx.Replace(origText, resolvedString);

                            resolvedString = sub.SubstituteTokens(tsp.TokenOldEN, tsc, locale);

                            regEx = new Regex(tsp.PatternOldEN, RegexOptions.IgnoreCase);
                            origText = regEx.Replace(origText, resolvedString);

                            resolvedString = sub.SubstituteTokens(tsp.TokenOldLocalized, tsc, locale);

                            regEx = new Regex(tsp.PatternOldLocalized, RegexOptions.IgnoreCase);
                            origText = regEx.Replace(origText, resolvedString);
                        }
                        catch (Exception ex)
                        {
                        }
                    }
                }
            }
            catch (Exception ex)
            {
            }

            //Finally, replace % characters.
            origText = origText.Replace("\u0380", "%");

            return origText;
        }

        /// <summary>
        /// Performs token substitution in group watermark strings
        /// </summary>
        /// <param name="repo">repository to get server information from</param>
        /// <param name="origText">the original string</param>
        /// <returns>converted string</returns>
        public static string ReplaceTokensInGroupWatermark(LFDatabase repo, string origText)
        {
            try
            {
                // A null or empty string returns without the repository being touched.
                if (string.IsNullOrEmpty(origText))
                    return origText;

                string retStr = string.Copy(origText);

                string[] tokenArray = { "UserName", "DateTime", "Date", "Time", "%%" };
                List<TokenSubstitutionPattern> tspArray = new List<TokenSubstitutionPattern>();
                foreach (string tok in tokenArray)
                {
                    tspArray.Add(new TokenSubstitutionPattern(tok));
                }

                lock (TokenLock)
                {
                    LFTokenSubstitutionEngine sub = new LFTokenSubstitutionEngine();
                    sub.RegisterSystemTokens();
                    LFConnection conn = repo.CurrentConnection;
                    LFLocale locale = conn.Locale;

                    //Here we want to delegate the parameter types to 'object' so COM will marshal everything
                    //We're doing this so we don't need an overload per permutation of parameters

                    LFTokenSubstitutionContext tsc = sub.GetDefaultContext(conn, null, null);
                    foreach (TokenSubstitutionPattern tsp in tspArray)
                    {
                        try
                        {
                            //Standard substitutions
                            string resolvedString = sub.SubstituteTokens(tsp.TokenEN, tsc, locale);

                            Regex regEx = new Regex(tsp.PatternEN, RegexOptions.IgnoreCase);
                            retStr = regEx.Replace(retStr, resolvedString);

                            resolvedString = sub.SubstituteTokens(tsp.TokenLocalized, tsc, locale);

                            regEx = new Regex(tsp.PatternLocalized, RegexOptions.IgnoreCase);
                            retStr = regEx.Replace(retStr, resolvedString);

                            resolvedString = sub.SubstituteTokens(tsp.TokenOldEN, tsc, locale);

                            regEx = new Regex(tsp.PatternOldEN, RegexOptions.IgnoreCase);
                            retStr = regEx.Replace(retStr, resolvedString);

                            resolvedString = sub.SubstituteTokens(tsp.TokenOldLocalized, tsc, locale);

                            regEx = new Regex(tsp.PatternOldLocalized, RegexOptions.IgnoreCase);
                            retStr = regEx.Replace(retStr, resolvedString);
                        }
                        catch (Exception)
                        {
                        }
                    }
                }

                return retStr;
            }
            catch (Exception)
            {
                return origText;
            }
        }

        /// <summary>
        /// Replaces the tokens of a group watermark's header or footer with the values of the
        /// entry being exported (its name, fields, the user, the date, ...). On failure the text
        /// is kept as it is.
        /// </summary>
        public static string ReplaceTokensInGroupWatermark(WARepository repo, int entryId, string origText)
        {
            if (string.IsNullOrEmpty(origText))
                return origText;
            try
            {
                Obnevio.RepositoryAccess.TokenSubstituter substituter = new Obnevio.RepositoryAccess.TokenSubstituter(repo.Session);
                substituter.RegisterSystemTokens();
                var context = Obnevio.RepositoryAccess.TokenSubstituter.GetDefaultContext(Obnevio.RepositoryAccess.Entry.GetEntryInfo(entryId, repo.Session));
                return substituter.SubstituteTokens(origText, context, repo.Session.GetSessionLocale());
            }
            catch (Exception ex)
            {
                Logger.LogInformationalException(ex);
                return origText;
            }
        }
    }
}
