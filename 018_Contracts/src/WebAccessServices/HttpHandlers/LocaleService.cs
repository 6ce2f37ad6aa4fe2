/*
 * Formats numbers and date-times for display. Each web method resolves the caller's repository
 * from the session and hands the value to FieldDefinition's formatting routines. Number formatting
 * first reparses the incoming value using the browser number separators cached for the session.
 */
using System;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.Util;
using Obnevio.WebAccess.WebStorage;
using Web.Util;
using Obnevio.RepositoryAccess;

namespace WebAccessServices.HttpHandlers
{
    public class LocaleService : BaseWAIHttpHandler, System.Web.SessionState.IReadOnlySessionState, Contracts.WebAccess.ILocaleService, System.Web.SessionState.IRequiresSessionState
    {
        [WAWebMethod]
        public string FormatNumber(string repoName, object val, FieldFormat format, string pattern, string currencyFormat)
        {
            CallTracer ct = CallTracer.GetCallTracer();
            ct.TraceMethod();
            try
            {
                WARepository repo = ConnectionManager.GetRepositoryHelper(context.Session, repoName);
                WebAccessSessionInfo sessionInfo = WebAccessSessionInfo.GetCachedSessionInfo(repo.ASPSessionID);

                // The value is turned into text and reparsed with the browser's decimal and
                // thousands separators, so text written with the browser's own separators parses
                // to the intended decimal.
                decimal toFormat = MetadataUtility.ParseDecimal(val.ToString(), sessionInfo.BrowserNumberSeparators.DecimalSeparator, sessionInfo.BrowserNumberSeparators.ThousandsSeparator);
                // A pattern reaches the formatter only when the format's numeric value is 9999;
                // for any other format, null is passed in its place.
                return FieldDefinition.FormatAndLocalizeNumber(repo, toFormat, format, (int)format == 9999 ? pattern : null, currencyFormat);
            }
            catch (Exception e)
            {
                throw ErrorHandler.Standardize(e);
            }
        }

        [WAWebMethod]
        public string FormatDateTime(string repoName, object val, FieldFormat format, string pattern)
        {
            CallTracer ct = CallTracer.GetCallTracer();
            ct.TraceMethod();
            try
            {
                WARepository repo = ConnectionManager.GetRepositoryHelper(context.Session, repoName);
                // Date-times are passed through without reparsing, and the pattern is forwarded
                // for every format, unlike FormatNumber.
                return FieldDefinition.FormatDateTime(repo, val, format, pattern);
            }
            catch (Exception e)
            {
                throw ErrorHandler.Standardize(e);
            }
        }
    }
}
