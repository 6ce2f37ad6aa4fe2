/*
 * Builds the string option map for a PDF export and runs single-document or batch exports through
 * an out-of-process helper, polling it until it finishes. ConfigurePdfExporterOptions turns flags,
 * user settings and repository state into key/value strings. The caller passes that map to
 * ExportPdfHelper or ExportPdfBatchHelper, which add tracing, the serialized session, the target
 * ids and the output path before starting the helper operation. Both runners then poll status in a
 * loop, report progress through a caller delegate, forward cancellation to the helper, and throw
 * when the helper reports an error.
 */
using Microsoft.VisualBasic;
using System;
using System.Collections.Generic;
using System.Configuration.Provider;
using System.Globalization;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Threading;

namespace Obnevio.WebAccess.Common.Export
{
    /// <summary>
    /// Only static helpers and no fields, so the one piece of data carried between calls is the
    /// options dictionary the caller passes from configuration into an export run.
    /// </summary>
    public class PdfExportHelper
    {
        /// <summary>
        /// The session must hold this feature right, checked with HasAllFeatureRights, before the
        /// optional export watermark is written into the options.
        /// </summary>
        private const Obnevio.RepositoryAccess.FeatureRights OptionalWatermarkExportRight = (Obnevio.RepositoryAccess.FeatureRights)0x20000000;

        /// <summary>
        /// Batch progress callback with the caller's context and a whole-number percent; setting
        /// bCancel to true makes the polling loop ask the helper to cancel.
        /// </summary>
        public delegate void PdfBatchExportDelegate(object pContext, int percent, ref bool bCancel);

        /// <summary>
        /// Single-document progress callback; both page counts stay 0 until the helper sends its
        /// first Progress message, and bCancel works as in the batch callback.
        /// </summary>
        public delegate void PdfPageExportDelegate(object pContext, int pagesProcessed, int totalPages, ref bool bCancel);

        /// <summary>
        /// Every value is a string: flags become "1" or "0" and numbers use plain ToString. User
        /// settings are fetched once and reused for the redaction character and the optional
        /// watermark checks.
        /// </summary>
        public static Dictionary<string, string> ConfigurePdfExporterOptions(Obnevio.WebAccess.Common.WARepository repo, bool bSuperCompression, bool bIncludeAnnotations, bool bIncludeText, bool bIncludeRedacts, bool bConvertPdfAnnotations, bool bExportPdfA, bool bExportPdfLossless, int imageQuality, int maxBitDepth, string password, string watermark, List<int> pages)
        {
            var userSettings = repo.SettingsCache.GetUserSettings(repo, true);
            Dictionary<string, string> options = new Dictionary<string, string>();
            options["SuperCompression"] = bSuperCompression ? "1" : "0";
            options["IncludeAnnotations"] = bIncludeAnnotations ? "1" : "0";
            options["IncludeText"] = bIncludeText ? "1" : "0";
            options["ApplyRedactions"] = bIncludeRedacts ? "1" : "0";
            options["PdfAnnotations"] = bConvertPdfAnnotations ? "1" : "0";
            options["PdfA"] = bExportPdfA ? "1" : "0";
            options["Lossless"] = bExportPdfLossless ? "1" : "0";
            options["ImageQuality"] = imageQuality.ToString();
            options["MaxBitDepth"] = maxBitDepth.ToString();

            string redactChar = userSettings["[Settings]ExportTextRedactChar"];
            // An empty or null setting falls back to "X", so BlackoutCharacter is never empty.
            if (string.IsNullOrEmpty(redactChar))
            {
                redactChar = "X";
            }
            options["BlackoutCharacter"] = redactChar;
            options["DemoLicense"] = WatermarkSpecHelper.HasDemoLicense(repo) ? "1" : "0";
            options["DemoLicenseString"] = Obnevio.WebAccess.Resources.StringTable.GetString("DEMONSTRATION_LICENSE");

            // Pages stays an empty string when pages is null; otherwise, e.g. {1, 3, 5} becomes
            // "1,3,5".
            string pageList = "";
            if (pages != null)
            {
                pageList = string.Join(",", pages);
            }
            options["Pages"] = pageList;
            // Password and Watermark are stored as given, so a null argument becomes a null value
            // in the map.
            options["Password"] = password;
            options["Watermark"] = watermark;
            options["WatermarkIntensity"] = repo.GroupWatermarkIntensity.ToString();
            options["ServerFeatures"] = string.Join(",", repo.Server.Features);

            // The optional watermark is added only when the user's export setting is on, the
            // WebAccess ignore setting is off and the session holds the feature right; both
            // booleans default to false.
            if (StringUtil.GetBooleanValue(userSettings["[Settings]OptionalWatermarkUseExport"], false)
                && !StringUtil.GetBooleanValue(userSettings["[WebAccess]IgnoreUseOptWatermarkExport"], false)
                && repo.SessionAdapter.HasAllFeatureRights(OptionalWatermarkExportRight))
            {
                int watermarkIndex = -1;
                // If the selected index does not parse, no optional watermark keys are added; if
                // it is e.g. 2, the spec is read from [Settings]OptionalWatermark2.
                if (int.TryParse(userSettings["[Settings]OptionalWatermarkExport"], out watermarkIndex))
                {
                    string settingName = string.Format("[Settings]OptionalWatermark{0}", watermarkIndex);
                    string watermarkSpec = userSettings[settingName];
                    // If WatermarkDefinition rejects the spec, the exception is only logged and
                    // the export goes on with none of the optional watermark keys, since they are
                    // assigned after the constructor.
                    try
                    {
                        WatermarkDefinition definition = new WatermarkDefinition(watermarkIndex, watermarkSpec);
                        options["HasOptionalWatermark"] = "1";
                        options["OptionalWatermarkText"] = definition.WatermarkText;
                        options["OptionalWatermarkXPos"] = definition.HorizontalPosition.ToString();
                        options["OptionalWatermarkYPos"] = definition.VerticalPosition.ToString();
                        options["OptionalWatermarkRotation"] = definition.RotationAngle.ToString();
                        options["OptionalWatermarkSize"] = definition.SpanPercentage.ToString();
                        options["OptionalWatermarkIntensity"] = WatermarkSpecHelper.GetOptionalWatermarkIntensity(repo).ToString();
                    }
                    catch (Exception ex)
                    {
                        Logger.LogInformationalException(ex);
                    }
                }
            }
            return options;
        }

        /// <summary>
        /// Exports one document version and returns once the helper reports State "Done"; errors
        /// surface as exceptions. The passed options map is changed in place (ratracedir, Session,
        /// DocumentID, Version, OutputPath), so a reused map carries these keys into the next call.
        /// </summary>
        public static void ExportPdfHelper(Obnevio.WebAccess.Common.WARepository repo, Obnevio.WebAccess.Common.WAWorkerTask task, int docId, int version, string filePath, Dictionary<string, string> options, PdfExportHelper.PdfPageExportDelegate progressDelegate, object context, ref bool cancel)
        {
            var loggingOptions = Obnevio.WebAccess.Common.WAConfigHelper.GetConfiguration().LoggingOptions;
            if (loggingOptions.RepositoryAccessTracingEnabled)
            {
                // Trailing backslashes are stripped, e.g. a path ending in "\logs\" is sent ending
                // in "\logs".
                options["ratracedir"] = loggingOptions.RepositoryAccessTracePath.TrimEnd('\\');
            }
            // GetClient can set cancel; if it comes back true the method returns without starting
            // anything, and the using block disposes the client on every exit.
            using (Obnevio.WebAccess.Common.WebAccessHelperClient.WebAccessHelperJobClient webAccessHelperJobClient = Obnevio.WebAccess.Common.WebAccessHelperClient.GetClient(ref cancel))
            {
                if (cancel)
                {
                    return;
                }

                Obnevio.WebAccess.Common.WebAccessHelperClient.WebAccessHelperProxyWrapper helperProxy = webAccessHelperJobClient.HelperProxy;
                using (MemoryStream memoryStream = new MemoryStream())
                {
                    // The session is binary-serialized and Base64-encoded so it fits the
                    // string-only options map sent to the helper.
                    BinaryFormatter binaryFormatter = new BinaryFormatter();
                    binaryFormatter.Serialize(memoryStream, repo.Session);
                    options["Session"] = Convert.ToBase64String(memoryStream.ToArray());
                }
                options["DocumentID"] = docId.ToString(CultureInfo.InvariantCulture);
                options["Version"] = version.ToString(CultureInfo.InvariantCulture);
                options["OutputPath"] = filePath;
                
                // A start failure is detected by ErrorMessage being present at all, even if empty;
                // the log line appends ExtendedErrorInfo after a CRLF, but the thrown exception
                // carries only ErrorMessage.
                Dictionary<string, string> result = helperProxy.BeginOperation("ExportPdf", options);
                string errorMessage;
                if (result.TryGetValue("ErrorMessage", out errorMessage))
                {
                    string message;
                    result.TryGetValue("ExtendedErrorInfo", out message);
                    string logMessage = errorMessage;
                    if (!string.IsNullOrEmpty(message))
                    {
                        logMessage = logMessage + "\r\n" + message;
                    }
                    Logger.LogMessage(Logger.LogLevel.Important, logMessage, new object[0]);
                    throw new Exception(errorMessage);
                }

                // Indexing OperationID throws KeyNotFoundException if the helper omits it; cancel
                // is reset so only the progress delegate can request cancellation from here on.
                string operationId = result["OperationID"];
                int pagesProcessed = 0;
                int totalPages = 0;
                cancel = false;
                // The loop exits only on State "Done" or an exception; after a cancel request it
                // keeps polling, calling CancelOperation on each pass while cancel stays true.
                while (true)
                {
                    Dictionary<string, string> operationStatus = helperProxy.GetOperationStatus(operationId);
                    operationStatus.TryGetValue("ErrorMessage", out errorMessage);
                    string message;
                    operationStatus.TryGetValue("ExtendedErrorInfo", out message);
                    string messageType;
                    operationStatus.TryGetValue("MessageType", out messageType);
                    string state;
                    operationStatus.TryGetValue("State", out state);
                    // Unlike the start check, an empty ErrorMessage is ignored here.
                    if (!string.IsNullOrEmpty(errorMessage))
                    {
                        string logMessage = errorMessage;
                        if (!string.IsNullOrEmpty(message))
                        {
                            logMessage = logMessage + "\r\n" + message;
                        }
                        Logger.LogMessage(Logger.LogLevel.Important, logMessage, new object[0]);
                        throw new Exception(errorMessage);
                    }
                    // State messages other than Done fall through to progress reporting with the
                    // last known page counts.
                    if (messageType == "State")
                    {
                        if (state == "Done")
                        {
                            break;
                        }
                    }
                    else if (messageType == "Progress")
                    {
                        // Both counts must be present and valid invariant integers; a missing key
                        // or bad number throws.
                        pagesProcessed = int.Parse(operationStatus["PagesProcessed"], CultureInfo.InvariantCulture);
                        totalPages = int.Parse(operationStatus["TotalPages"], CultureInfo.InvariantCulture);
                    }
                    // The delegate runs on every poll, not only after Progress messages.
                    if (progressDelegate != null)
                    {
                        progressDelegate(context, pagesProcessed, totalPages, ref cancel);
                    }
                    if (cancel)
                    {
                        helperProxy.CancelOperation(operationId);
                    }
                    if (task != null)
                    {
                        task.PingTask();
                    }
                    // The 10 ms pause sets the polling pace between status requests.
                    TempFileManager.PingPath(filePath, -1);
                    Thread.Sleep(10);
                }
            }
        }

        /// <summary>
        /// Batch form of ExportPdfHelper: sends all ids in one DocumentIds value and returns how
        /// many entries were exported, or 0 if GetClient cancels before the start. It also writes
        /// into the caller's options map.
        /// </summary>
        public static int ExportPdfBatchHelper(Obnevio.WebAccess.Common.WARepository repo, Obnevio.WebAccess.Common.WAWorkerTask task, int[] docId, string filePath, Dictionary<string, string> options, PdfExportHelper.PdfBatchExportDelegate progressDelegate, object context, ref bool cancel)
        {
            var loggingOptions = Obnevio.WebAccess.Common.WAConfigHelper.GetConfiguration().LoggingOptions;
            if (loggingOptions.RepositoryAccessTracingEnabled)
            {
                options["ratracedir"] = loggingOptions.RepositoryAccessTracePath.TrimEnd('\\');
            }
            using (Obnevio.WebAccess.Common.WebAccessHelperClient.WebAccessHelperJobClient webAccessHelperJobClient = Obnevio.WebAccess.Common.WebAccessHelperClient.GetClient(ref cancel))
            {
                if (cancel)
                {
                    return 0;
                }
                Obnevio.WebAccess.Common.WebAccessHelperClient.WebAccessHelperProxyWrapper helperProxy = webAccessHelperJobClient.HelperProxy;
                using (MemoryStream memoryStream = new MemoryStream())
                {
                    BinaryFormatter binaryFormatter = new BinaryFormatter();
                    binaryFormatter.Serialize(memoryStream, repo.Session);
                    options["Session"] = Convert.ToBase64String(memoryStream.ToArray());
                }
                // E.g. {12, 40, 7} becomes "12,40,7".
                options["DocumentIds"] = string.Join(",", docId);
                options["OutputPath"] = filePath;
                Dictionary<string, string> result = helperProxy.BeginOperation("BatchExportPdf", options);
                string errorMessage;
                if (result.TryGetValue("ErrorMessage", out errorMessage))
                {
                    string message;
                    result.TryGetValue("ExtendedErrorInfo", out message);
                    string logMessage = errorMessage;
                    if (!string.IsNullOrEmpty(message))
                    {
                        logMessage = logMessage + "\r\n" + message;
                    }
                    Logger.LogMessage(Logger.LogLevel.Important, logMessage, new object[0]);
                    throw new Exception(errorMessage);
                }
                string operationId = result["OperationID"];
                int percent = 0;
                cancel = false;
                while (true)
                {
                    Dictionary<string, string> operationStatus = helperProxy.GetOperationStatus(operationId);
                    operationStatus.TryGetValue("ErrorMessage", out errorMessage);
                    string message;
                    operationStatus.TryGetValue("ExtendedErrorInfo", out message);
                    string messageType;
                    operationStatus.TryGetValue("MessageType", out messageType);
                    string state;
                    operationStatus.TryGetValue("State", out state);
                    string entriesExportedText;
                    operationStatus.TryGetValue("EntriesExported", out entriesExportedText);
                    if (!string.IsNullOrEmpty(errorMessage))
                    {
                        string logMessage = errorMessage;
                        if (!string.IsNullOrEmpty(message))
                        {
                            logMessage = logMessage + "\r\n" + message;
                        }
                        Logger.LogMessage(Logger.LogLevel.Important, logMessage, new object[0]);
                        throw new Exception(errorMessage);
                    }
                    if (messageType == "State")
                    {
                        // ExceededResourceLimit also ends the loop with a returned count instead
                        // of an exception.
                        if (state == "Done" || state == "ExceededResourceLimit")
                        {
                            int entriesExported;
                            // When EntriesExported is missing or not an invariant integer, Done
                            // assumes every id was exported and ExceededResourceLimit assumes one;
                            // e.g. five ids with Done and no count return 5.
                            if (!int.TryParse(entriesExportedText, NumberStyles.Integer, CultureInfo.InvariantCulture, out entriesExported))
                            {
                                if (state == "Done")
                                {
                                    entriesExported = docId.Length;
                                }
                                else
                                {
                                    entriesExported = 1;
                                }
                            }
                            return entriesExported;
                        }
                    }
                    else if (messageType == "Progress")
                    {
                        // Percent may be fractional and the cast truncates it, e.g. "42.7" becomes
                        // 42.
                        percent = (int)float.Parse(operationStatus["Percent"], CultureInfo.InvariantCulture);
                    }
                    if (progressDelegate != null)
                    {
                        progressDelegate(context, percent, ref cancel);
                    }
                    if (cancel)
                    {
                        helperProxy.CancelOperation(operationId);
                    }
                    if (task != null)
                    {
                        task.PingTask();
                    }
                    TempFileManager.PingPath(filePath, -1);
                    Thread.Sleep(10);
                }
            }

        }
    }
}
