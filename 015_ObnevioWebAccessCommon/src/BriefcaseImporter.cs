/*
 * Runs a briefcase import as a loop of requests and replies. The importer asks to write, seek,
 * tell, wait, match templates or end, and ProcessResponses answers each request from the open
 * briefcase file stream. The loop stops when the import ends, is cancelled or needs user input. To
 * wait for input, it parks the stream, the importer and the pending request in
 * ImportServiceManager under keys made of the token plus a suffix, then returns null or a template
 * configuration list. The matching ResumeBriefcaseImport overload takes them out again and
 * restarts the loop. The Get* methods read progress, warnings and the password flag from the same
 * token-keyed store. CancelBriefcaseImport removes the parked state and sets a cancel flag that
 * the loop checks after each request.
 */
using System;
using System.IO;
using System.Threading;
using System.Collections.Generic;
using System.Data;
using Obnevio.WebAccess.Resources;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.Util;

namespace Obnevio.WebAccess.Common
{
    public class BriefcaseImporter
    {
        /// <summary>
        /// Share of the progress bar given to the importer's own processing progress before
        /// template matching starts; a reported 50 becomes 20.
        /// </summary>
        private const float MAX_FILE_TRANSFER_PROGRESS = .4F;
        /// <summary>
        /// Base percentage once template matching has started; UpdateProcessingProcess adds a
        /// logarithmic step count to it.
        /// </summary>
        private const int START_AFTER_TEMPLATE_MATCHING = 50;

        public BriefcaseImporter()
        {
        }

        /// <summary>
        /// Opens the briefcase file, asks the folder for an importer on the given volume, starts
        /// the importer and passes the first request to the shared loop.
        /// </summary>
        public static BriefcaseTemplateConfigureInfoList Import(string briefcaseFilePath, 
                                                                LFSO91Lib.LFFolder fol, 
                                                                LFSO91Lib.LFVolume vol, 
                                                                string token, 
                                                                LFSO91Lib.Folder_Conflict_Action folderConflict)
        {
            // FileMode.Open throws if the file does not exist. The stream is not closed here
            // because ProcessResponses, or a later resume, owns it from now on.
            FileStream fs = File.Open(briefcaseFilePath, FileMode.Open);
            LFSO91Lib.ILFBriefcaseImporter briefcaseImporter = fol.ImportBriefcase(vol);
            briefcaseImporter.BriefcaseName = briefcaseFilePath;
            briefcaseImporter.FolderConflictOption = folderConflict;
            LFSO91Lib.ILFBriefcaseRequest briefcaseReq = briefcaseImporter.Start();
            // ProcessResponses reads briefcaseReq.Type again at the top of each pass, so this
            // value only serves as the first argument.
            LFSO91Lib.Briefcase_Request_Type briefcaseReqType = briefcaseReq.Type;

            return ProcessResponses(fs, briefcaseImporter, briefcaseReq, briefcaseReqType, token);      
        }          
        
        /// <summary>
        /// Reads the string "Yes" that ProcessResponses stores when it stops at a Start_Template
        /// request. A missing key gives false, and any exception, such as a value that is not a
        /// string, also gives false.
        /// </summary>
        public static bool GetBriefcaseNeedsPassword(string token)
        {
            bool needsPassword = false;

            try
            {
                ImportServiceManager ism = ImportServiceManager.Instance;
                needsPassword = ("Yes".Equals((string)ism.getBriefcaseItem(token + "_needsPassword")));
            }
            catch
            {
                needsPassword = false;
            }

            return needsPassword;
        }

        /// <summary>
        /// Returns the percentage last stored by UpdateProcessingProcess or by the End case. The
        /// unboxing cast throws when the key is missing or the value is not an int, and the catch
        /// turns that into 0.
        /// </summary>
        public static int GetBriefcaseProgress(string token)
        {
            int progress = 0;

            try
            {
                ImportServiceManager ism = ImportServiceManager.Instance;
                progress = (int)ism.getBriefcaseItem(token + "_processProgress");
            }
            catch
            {
                progress = 0;
            }

            return progress;
        }

        /// <summary>
        /// Warning count stored when the End request is handled. It reads as 0 before the import
        /// ends or if the read fails.
        /// </summary>
        public static int GetBriefcaseWarningCount(string token)
        {
            int count = 0;

            try
            {
                ImportServiceManager ism = ImportServiceManager.Instance;
                count = (int)ism.getBriefcaseItem(token + "_warningCount");
            }
            catch
            {
                count = 0;
            }

            return count;
        }

        /// <summary>
        /// Flag stored when the End request is handled. It reads as false before then or if the
        /// read fails.
        /// </summary>
        public static bool GetBriefcaseHasWarningLog(string token)
        {
            bool hasWarningLog = false;

            try
            {
                ImportServiceManager ism = ImportServiceManager.Instance;
                hasWarningLog = (bool)ism.getBriefcaseItem(token + "_hasWarningLog");
            }
            catch
            {
                hasWarningLog = false;
            }

            return hasWarningLog;
        }

        /// <summary>
        /// Closes and cancels whatever parked state the token has and removes its resume and
        /// progress keys. It then sets _isCanceled so that a loop still running for this token
        /// stops after its current request.
        /// </summary>
        public static void CancelBriefcaseImport(string token)
        {
            ImportServiceManager ism = ImportServiceManager.Instance;

            FileStream fs = ism.getBriefcaseItem(token + "_fileStream") as FileStream;
            LFSO91Lib.ILFBriefcaseImporter briefcaseImporter = ism.getBriefcaseItem(token + "_briefcaseImporter") as LFSO91Lib.ILFBriefcaseImporter;
            ism.getBriefcaseItem(token + "_briefcaseRequest");

            // Once these keys are gone, a later ResumeBriefcaseImport for this token throws
            // DataException instead of picking up the closed objects.
            ism.removeBriefcaseItem(token + "_fileStream");
            ism.removeBriefcaseItem(token + "_briefcaseImporter");
            ism.removeBriefcaseItem(token + "_briefcaseRequest");
            ism.removeBriefcaseItem(token + "_processProgress");
            ism.removeBriefcaseItem(token + "_beginStartTemplates");
            ism.removeBriefcaseItem(token + "_secondaryProgress");

            if (null != fs)
                fs.Close();

            if (null != briefcaseImporter)
            {
                briefcaseImporter.Cancel();
                briefcaseImporter.Dispose();
            }

            // ProcessResponses checks and clears this flag at the end of each pass of its loop.
            ism.setBriefcaseItem(token + "_isCanceled", true);
        }

        /// <summary>
        /// Resumes after the caller has edited the list returned at a Match pause. It applies
        /// either ignore-all or each entry's action, match template and name to the pending
        /// request's templates. It then calls SetMatchTemplates and continues the loop.
        /// </summary>
        public static BriefcaseTemplateConfigureInfoList ResumeBriefcaseImport(string token, BriefcaseTemplateConfigureInfoList newInfoList)
        {
            ImportServiceManager ism = ImportServiceManager.Instance;

            FileStream fs = ism.getBriefcaseItem(token + "_fileStream") as FileStream;
            LFSO91Lib.ILFBriefcaseImporter briefcaseImporter = ism.getBriefcaseItem(token + "_briefcaseImporter") as LFSO91Lib.ILFBriefcaseImporter;
            LFSO91Lib.ILFBriefcaseRequest briefcaseReq = ism.getBriefcaseItem(token + "_briefcaseRequest") as LFSO91Lib.ILFBriefcaseRequest;
            LFSO91Lib.LFDatabase databaseObj = null;

            // The parked objects are taken out before they are checked, so a failed or repeated
            // resume cannot use them again.
            ism.removeBriefcaseItem(token + "_fileStream");
            ism.removeBriefcaseItem(token + "_briefcaseImporter");
            ism.removeBriefcaseItem(token + "_briefcaseRequest");

            // All three objects must have been parked by an earlier pause under this token.
            if (null == fs || null == briefcaseImporter || null == briefcaseReq)
                throw new DataException(StringTable.GetString("RESUME_BRIEFCASEIMPORT_DATA_NOT_FOUND"));

            LFSO91Lib.ILFCollection col = briefcaseReq.MatchTemplates;
            // ignoreAll marks every briefcase template and field as ignored and discards the
            // per-entry edits.
            if (newInfoList.ignoreAll)
            {
                foreach (LFSO91Lib.LFBriefcaseTemplate bgTemplate in briefcaseReq.MatchTemplates)
                    bgTemplate.Action = LFSO91Lib.Briefcase_Property_Action.Briefcase_Property_Ignore;

                foreach (LFSO91Lib.LFBriefcaseTemplateField bgField in briefcaseReq.MatchFields)
                    bgField.Action = LFSO91Lib.Briefcase_Property_Action.Briefcase_Property_Ignore;
            }
            else
            {
                // BriefcaseInfo is walked in step with the 1-based collection: entry i goes with
                // item j = i + 1. This depends on the list keeping the order ProcessResponses
                // built it in. A name mismatch skips that entry, and a list shorter than the
                // collection throws IndexOutOfRangeException.
                int i = 0;
                for (int j = 1; j <= col.Count; j++)
                {
                    LFSO91Lib.ILFBriefcaseTemplate bgTemplate = (LFSO91Lib.ILFBriefcaseTemplate)col[j];
                    BriefcaseTemplateConfigureInfo configInfo = newInfoList.BriefcaseInfo[i++];

                    // Only the originally reported briefcaseTemplateName is compared, so a rename
                    // stored in configInfo.name does not affect the pairing.
                    if (configInfo.briefcaseTemplateName == bgTemplate.Name)
                    {
                        //apply user's selection                                               
                        if (configInfo.action != bgTemplate.Action)                        
                            bgTemplate.Action = configInfo.action;

                        // Only one of these branches runs: set a first match, swap an existing
                        // match, or just rename. A rename made together with a match change is
                        // therefore not applied.
                        if (bgTemplate.Action == LFSO91Lib.Briefcase_Property_Action.Briefcase_Property_Match &&
                            null == bgTemplate.MatchTemplate)
                        {
                            //set match template for the first time
                            if (null == databaseObj)
                                databaseObj = briefcaseImporter.Database;

                            // Looks up the chosen template name in the importer's database, which
                            // is fetched at most once per resume.
                            LFSO91Lib.LFTemplate matchObj = databaseObj.GetTemplateByName(configInfo.matchTemplate);

                            bgTemplate.MatchTemplate = matchObj;
                        }
                        else if (null != bgTemplate.MatchTemplate && 
                            (configInfo.matchTemplate != bgTemplate.MatchTemplate.Name))
                        {
                            //change template match
                            if (null == databaseObj)
                                databaseObj = briefcaseImporter.Database;

                            LFSO91Lib.LFTemplate matchObj = databaseObj.GetTemplateByName(configInfo.matchTemplate);

                            bgTemplate.MatchTemplate = matchObj;
                            
                        }
                        else if (configInfo.name != bgTemplate.Name)
                        {
                            bgTemplate.Name = configInfo.name;
                        }
                    }
                }
            }

            // Passes the edited match choices to the importer; its reply is the request that
            // restarts the loop.
            LFSO91Lib.ILFBriefcaseRequest briefcaseReq2 = briefcaseImporter.SetMatchTemplates();
            LFSO91Lib.Briefcase_Request_Type briefcaseReq2Type = briefcaseReq2.Type;

            return ProcessResponses(fs, briefcaseImporter, briefcaseReq2, briefcaseReq2Type, token);
        }

        /// <summary>
        /// Resumes an import that stopped at a Start_Template request. It sets the password, calls
        /// FinishedPassword and continues the loop with the reply.
        /// </summary>
        public static BriefcaseTemplateConfigureInfoList ResumeBriefcaseImport(string token, string briefcasePassword)
        {
            ImportServiceManager ism = ImportServiceManager.Instance;

            FileStream fs = ism.getBriefcaseItem(token + "_fileStream") as FileStream;
            LFSO91Lib.ILFBriefcaseImporter briefcaseImporter = ism.getBriefcaseItem(token + "_briefcaseImporter") as LFSO91Lib.ILFBriefcaseImporter;
            LFSO91Lib.ILFBriefcaseRequest briefcaseReq = ism.getBriefcaseItem(token + "_briefcaseRequest") as LFSO91Lib.ILFBriefcaseRequest;

            // Clearing _needsPassword makes GetBriefcaseNeedsPassword return false while the
            // import goes on.
            ism.removeBriefcaseItem(token + "_needsPassword");
            ism.removeBriefcaseItem(token + "_fileStream");
            ism.removeBriefcaseItem(token + "_briefcaseImporter");
            ism.removeBriefcaseItem(token + "_briefcaseRequest");

            if (null == fs || null == briefcaseImporter || null == briefcaseReq)
                throw new DataException(StringTable.GetString("RESUME_BRIEFCASEIMPORT_DATA_NOT_FOUND"));

            briefcaseImporter.Password = briefcasePassword;
            LFSO91Lib.ILFBriefcaseRequest briefcaseReq2 = briefcaseImporter.FinishedPassword();
            LFSO91Lib.Briefcase_Request_Type briefcaseReq2Type = briefcaseReq2.Type;

            return ProcessResponses(fs, briefcaseImporter, briefcaseReq2, briefcaseReq2Type, token);
        }

        /// <summary>
        /// Answers importer requests one at a time until an End request, an unknown type, the
        /// cancel flag or a pause. It returns the configuration list at a Match pause and null in
        /// every other case. On an exception it logs the error, releases the stream and importer,
        /// and marks the token as failed through FailImport; the exception is not rethrown.
        /// </summary>
        private static BriefcaseTemplateConfigureInfoList ProcessResponses(FileStream fs, LFSO91Lib.ILFBriefcaseImporter briefcaseImporter, LFSO91Lib.ILFBriefcaseRequest briefcaseReq, LFSO91Lib.Briefcase_Request_Type briefcaseReqType, string token)
        {
            // The loop ends when needMoreAction becomes true. processingTemplates and
            // needPasswordPrompt mark pauses whose parked objects the finally block must leave
            // open.
            bool needMoreAction = false;
            bool processingTemplates = false;
            bool needPasswordPrompt = false;
            ImportServiceManager ism = ImportServiceManager.Instance;
            int lProcessingProgress = 0;
            // The step counter is kept under _secondaryProgress across pauses, so the logarithmic
            // progress keeps rising after a resume.
            long lSecondaryProgress = 0;

            if (ism.getBriefcaseItem(token + "_secondaryProgress") != null)
            {
                lSecondaryProgress = (long)ism.getBriefcaseItem(token + "_secondaryProgress");
            }

            try
            {
                while (needMoreAction == false)
                {
                    briefcaseReqType = briefcaseReq.Type; //For simplicity, just retrieve this type every time
                    int lOverallImportProgress = briefcaseReq.ProcessingProgress;

                    // Stores the new percentage before the request is handled, so pollers see
                    // progress even when this request ends the loop.
                    lProcessingProgress = UpdateProcessingProcess(briefcaseReq, token, ism, lProcessingProgress, lSecondaryProgress);

                    string lBriefcaseImporterError = briefcaseImporter.LastError;

                    switch (briefcaseReqType)
                    {
                        // Start_Template pauses the import: the objects are parked, _needsPassword
                        // is set to "Yes" and the caller gets null. The string overload of
                        // ResumeBriefcaseImport continues from here.
                        case LFSO91Lib.Briefcase_Request_Type.Briefcase_Request_Start_Template:
                            {
                                processingTemplates = true;

                                ism.setBriefcaseItem(token + "_fileStream", fs);
                                ism.setBriefcaseItem(token + "_briefcaseImporter", briefcaseImporter);
                                ism.setBriefcaseItem(token + "_briefcaseRequest", briefcaseReq);
                                ism.setBriefcaseItem(token + "_needsPassword", "Yes");

                                // processingTemplates is now set, so the finally block leaves the
                                // stream and importer open.
                                return null;
                            }
                        // The importer asks for DataAmount bytes from the current stream position.
                        // A short read is trimmed so the importer gets only the bytes actually
                        // read. For example, 4096 requested with 1000 left gives a 1000-byte
                        // array.
                        case LFSO91Lib.Briefcase_Request_Type.Briefcase_Request_Write:
                            {
                                int amountOfData = briefcaseReq.DataAmount;
                                byte[] data = new byte[amountOfData];

                                int amountRead = fs.Read(data, 0, amountOfData);

                                if (amountOfData == amountRead)
                                    briefcaseReq = briefcaseImporter.WriteData(data);
                                else
                                {
                                    byte[] data2 = new byte[amountRead];

                                    Array.Copy(data, data2, amountRead);

                                    briefcaseReq = briefcaseImporter.WriteData(data2);
                                }

                                break;
                            }
                        // Maps the importer's seek origin onto System.IO.SeekOrigin; an unknown
                        // origin is treated as relative to the current position.
                        case LFSO91Lib.Briefcase_Request_Type.Briefcase_Request_Seek:
                            {
                                SeekOrigin so;
                                switch (briefcaseReq.SeekOrigin)
                                {
                                    case LFSO91Lib.Seek_Origin.Seek_Origin_Current:
                                        {
                                            so = SeekOrigin.Current;
                                            break;
                                        }
                                    case LFSO91Lib.Seek_Origin.Seek_Origin_End:
                                        {
                                            so = SeekOrigin.End;
                                            break;
                                        }
                                    case LFSO91Lib.Seek_Origin.Seek_Origin_Begin:
                                        {
                                            so = SeekOrigin.Begin;
                                            break;
                                        }
                                    default:
                                        {
                                            so = SeekOrigin.Current;
                                            break;
                                        }
                                }

                                long offset = briefcaseReq.SeekOffset;
                                fs.Seek(offset, so);

                                briefcaseReq = briefcaseImporter.FinishedSeek();
                                break;
                            }
                        // Reports the stream position as it stands after the earlier writes and
                        // seeks on this same stream.
                        case LFSO91Lib.Briefcase_Request_Type.Briefcase_Request_Tell:
                            {
                                long loc = fs.Position;
                                briefcaseReq = briefcaseImporter.TellLocation(loc);
                                break;
                            }
                        // Match: fields are matched automatically first, then the templates are
                        // offered to the caller for configuration.
                        case LFSO91Lib.Briefcase_Request_Type.Briefcase_Request_Match:
                            {
                                bool enableFieldCreation = false;

                                LFSO91Lib.LFDatabase db = briefcaseImporter.Database;
                                LFSO91Lib.LFConnection conn = db.CurrentConnection;

                                if (true)
                                {
                                    // Users with template field editing or database administration
                                    // rights get unmatched fields created as new; other users have
                                    // them ignored. The same flag becomes canCreateTemplate.
                                    enableFieldCreation = conn.get_HasPrivilege(LFSO91Lib.Privilege.Privilege_TemplateFieldDefEditing) ||
                                                          conn.get_HasPrivilege(LFSO91Lib.Privilege.Privilege_DatabaseAdministration);

                                    // Get Default Field Action
                                    LFSO91Lib.Briefcase_Property_Action fieldDefaultAction = enableFieldCreation
                                        ? LFSO91Lib.Briefcase_Property_Action.Briefcase_Property_New
                                        : LFSO91Lib.Briefcase_Property_Action.Briefcase_Property_Ignore;

                                    int numFieldsMatched = 0;

                                    foreach (LFSO91Lib.ILFBriefcaseTemplateField bgField in briefcaseReq.MatchFields)
                                    {
                                        // Fields without candidates get the default action
                                        // straight away. The search below narrows like a binary
                                        // search, so it finds a name reliably only when
                                        // ValidMatches is ordered by Name.
                                        if (bgField.ValidMatches.Count > 0)
                                        {
                                            /// <summary>
                                            /// Best matching algorithm
                                            /// Start at first element and compare names given, then compare down the list of template field definitions
                                            /// </summary>
                                            int n = bgField.ValidMatches.Count;
                                            int sign = 1;

                                            int templateFieldIndex = 1;
                                            // halfRange starts at n + 1 and is halved on each
                                            // pass; the loop stops on a match, when halfRange
                                            // reaches 0, or at either end. For names A, B, C, D
                                            // and target C: halfRange goes 5→2, A < C so the index
                                            // moves to 3; then halfRange goes 2→1 and C matches.
                                            int halfRange = n + 1;
                                            
                                            LFSO91Lib.ILFTemplateField currentTempDef = null;
                                            while (halfRange >= 1 && sign != 0)
                                            {
                                                halfRange = halfRange / 2;
                                                currentTempDef = bgField.ValidMatches[templateFieldIndex] as LFSO91Lib.ILFTemplateField;
                                                sign = currentTempDef.Name.CompareTo(bgField.Name);

                                                if (sign < 0)
                                                {
                                                    if (templateFieldIndex == n)
                                                        break;

                                                    templateFieldIndex = templateFieldIndex + halfRange;
                                                }
                                                else if (sign > 0)
                                                {
                                                    if (templateFieldIndex == 1)
                                                        break;

                                                    templateFieldIndex = templateFieldIndex - halfRange;
                                                }

                                                // Keeps the index within 1..n after a step
                                                // overshoots.
                                                templateFieldIndex = Math.Min(n, Math.Max(templateFieldIndex, 1));
                                            }

                                            // Only CompareTo returning 0 links the field to the
                                            // template field. Otherwise the field gets the default
                                            // action chosen from the user's rights.
                                            if (sign == 0)
                                            {
                                                numFieldsMatched++;
                                                bgField.MatchField = currentTempDef as LFSO91Lib.LFTemplateField;
                                                bgField.Action = LFSO91Lib.Briefcase_Property_Action.Briefcase_Property_Match;
                                            }
                                            else
                                            {
                                                bgField.Action = fieldDefaultAction;
                                            }
                                        }
                                        else
                                        {
                                            bgField.Action = fieldDefaultAction;
                                        }
                                    }

                                    // Builds one entry per briefcase template in collection order,
                                    // which ResumeBriefcaseImport relies on when pairing the
                                    // entries back.
                                    BriefcaseTemplateConfigureInfoList infoList = new BriefcaseTemplateConfigureInfoList();
                                    infoList.canCreateTemplate = enableFieldCreation;

                                    foreach (LFSO91Lib.ILFBriefcaseTemplate bgTemplate in briefcaseReq.MatchTemplates)
                                    {
                                        BriefcaseTemplateConfigureInfo configInfo = new BriefcaseTemplateConfigureInfo();
                                        configInfo.action = bgTemplate.Action;
                                        configInfo.briefcaseTemplateName = bgTemplate.Name;
                                        // name starts equal to briefcaseTemplateName. The caller
                                        // edits name, and briefcaseTemplateName stays as the key
                                        // used for pairing on resume.
                                        configInfo.name = bgTemplate.Name;

                                        if (null != bgTemplate.MatchTemplate)
                                        {
                                            configInfo.matchTemplate = bgTemplate.MatchTemplate.Name;
                                        }
                                        else
                                        {
                                            configInfo.matchTemplate = null;
                                        }

                                        // validTemplateNames lists the repository templates the
                                        // importer offers for this briefcase template, from which
                                        // the caller picks matchTemplate.
                                        LFSO91Lib.ILFCollection behList = bgTemplate.ValidMatches;
                                        configInfo.validTemplateNames = new string[behList.Count];
                                        int q = 0;
                                        foreach (LFSO91Lib.LFTemplate beh in behList)
                                        {
                                            configInfo.validTemplateNames[q++] = beh.Name;
                                        }

                                        bool opok = infoList.Add(configInfo);
                                        if (!opok)
                                            bgTemplate.Action = LFSO91Lib.Briefcase_Property_Action.Briefcase_Property_Ignore;
                                    }


                                    // A non-empty list pauses the import: the objects are parked
                                    // and the list is returned. With no templates the code falls
                                    // through to SetMatchTemplates and the loop continues.
                                    if (infoList.MakeBriefcaseInfoList())
                                    {
                                        ism.setBriefcaseItem(token + "_fileStream", fs);
                                        ism.setBriefcaseItem(token + "_briefcaseImporter", briefcaseImporter);
                                        ism.setBriefcaseItem(token + "_briefcaseRequest", briefcaseReq);
                                        infoList.resumeToken = token;

                                        // Setting this flag stops the finally block from closing
                                        // the parked stream and importer.
                                        needPasswordPrompt = true;
                                        // From now on UpdateProcessingProcess uses the formula for
                                        // after matching has started.
                                        ism.setBriefcaseItem(token + "_beginStartTemplates", true);

                                        lSecondaryProgress++;
                                        ism.setBriefcaseItem(token + "_secondaryProgress", lSecondaryProgress);

                                        return infoList;
                                    }
                                }

                                briefcaseReq = briefcaseImporter.SetMatchTemplates();
                                break;
                            }
                        // Wait: sleeps 100 ms before answering, so a long wait is polled about ten
                        // times a second, and counts one step toward the logarithmic progress.
                        case LFSO91Lib.Briefcase_Request_Type.Briefcase_Request_Wait:
                            {
                                Thread.Sleep(100);
                                briefcaseReq = briefcaseImporter.FinishedWait();

                                lSecondaryProgress++;
                                ism.setBriefcaseItem(token + "_secondaryProgress", lSecondaryProgress);

                                break;
                            }
                        case LFSO91Lib.Briefcase_Request_Type.Briefcase_Request_End:
                            {
                                needMoreAction = true;

                                lSecondaryProgress++;
                                // Progress is set to 100, and the warning data is stored for
                                // GetBriefcaseWarningCount and GetBriefcaseHasWarningLog.
                                ism.setBriefcaseItem(token + "_processProgress", 100);
                                ism.setBriefcaseItem(token + "_warningCount", briefcaseImporter.WarningCount);
                                ism.setBriefcaseItem(token + "_hasWarningLog", briefcaseImporter.HasLog);

                                // If the briefcase import has something to log, then save the log file.
                                if (briefcaseImporter.HasLog && briefcaseImporter.WarningCount > 0)
                                {
                                    LFSO91Lib.LFLogFileReadStream logFileStream = null;
                                    try
                                    {
                                        logFileStream = briefcaseImporter.LogFileReadStream;
                                        logFileStream.Open();

                                        // The log file is written next to the briefcase file.
                                        string briefcaseFileDir = Path.GetDirectoryName(fs.Name);
                                        string logFileName;
                                        //Check file name format to see if this URL has exported log document ID
                                        string lDocID = "";//reserve for Document ID if it is available

                                        try
                                        {
                                            // Extract the Document ID of logfile from the sequential file path. Skip the Phase 2 exported log file.
                                            // Sequential file path format "<repository folder>\xx_D6_<id>"
                                            string briefcaseFileName = Path.GetFileName(fs.Name);
                                            // Takes the second underscore-separated part of the
                                            // file name. Without an underscore the index throws,
                                            // the catch swallows it and lDocID stays empty.
                                            lDocID = briefcaseFileName.Split("_".ToCharArray())[1]; //split by the underline                                     
                                        }
                                        catch (Exception)
                                        {
                                            //leave log file name can't be parsed, just ignore the doc ID
                                        }
                                        
                                        // StringUtil builds the log file name from the document ID
                                        // and the token.
                                        logFileName = StringUtil.GetLogPathByToken(lDocID, token);

                                        // Any failure while exporting the log is swallowed so the
                                        // import still finishes; the finally block closes the log
                                        // stream if one was obtained.
                                        logFileStream.Export(Path.Combine(briefcaseFileDir, logFileName));
                                    }
                                    catch (Exception)
                                    {
                                    }
                                    finally
                                    {
                                        if (logFileStream != null)
                                            logFileStream.Close();
                                    }
                                }

                                break;
                            }
                        // Any other request type ends the loop.
                        default:
                            needMoreAction = true;
                            break;
                    }

                    // Checked after each request so that a cancel set for this token stops the
                    // loop. The flag is removed so it does not carry over to a later run with the
                    // same token.
                    if (ism.getBriefcaseItem(token + "_isCanceled") != null && (bool)ism.getBriefcaseItem(token + "_isCanceled"))
                    {
                        ism.removeBriefcaseItem(token + "_isCanceled");
                        needMoreAction = true;
                    }
                }

            }
            catch (Exception e1)
            {
                // The cleanup has its own try, so a failure while closing or cancelling is logged
                // instead of escaping.
                try
                {
                    Logger.LogException(e1);
                    e1 = ErrorHandler.Standardize(e1);
                    fs.Close();
                    briefcaseImporter.Cancel();
                    briefcaseImporter.Dispose();
                    // The stored message is the localized error prompt followed by the
                    // standardized exception's message.
                    ism.FailImport(token, String.Format("{0} {1}", StringTable.GetString("ERROR_PROMPT"), e1.Message));
                }
                catch (Exception e2)
                {
                    Logger.LogException(e2);
                }
            }
            finally
            {
                // Runs after a normal end, a cancel or an error; only a pause skips it and leaves
                // the parked objects open for the resume call.
                if (!processingTemplates && !needPasswordPrompt)
                {
                    fs.Close();
                    briefcaseImporter.Cancel();
                    briefcaseImporter.Dispose();
                }
            }
            // Reached after End, a cancel, an unknown request or an error; only a Match pause
            // returns a list.
            return null;
        }

        /// <summary>
        /// This function will update the progress while processing
        /// </summary>
        /// <param name="briefcaseReq">
        /// Request object from DLL
        /// </param>
        /// <param name="token"></param>
        /// <param name="ism"></param>
        /// <returns>
        /// Processing Progress - Percentage processed
        /// </returns>
        private static int UpdateProcessingProcess(LFSO91Lib.ILFBriefcaseRequest briefcaseReq, string token, ImportServiceManager ism, int lProcessingProgress, long lSecondaryProgress)
        {
            // Without a token nothing is stored, and the value passed in is returned unchanged.
            if (!String.IsNullOrEmpty(token))
            {
                //So little file size is too small to display the process bar progress.  that's the reason why I multiply each file transfer progress with 40%,
                //so briefcase import will not immediately reach 40% until templates match is started.
                lProcessingProgress = (int)(briefcaseReq.ProcessingProgress * MAX_FILE_TRANSFER_PROGRESS);

                // After matching starts the formula is 50 + 10·log10(steps): 10 steps give 60, 100
                // give 70, and 100000 reach 100.
                if (ism.getBriefcaseItem(token + "_beginStartTemplates") != null)
                {
                    lProcessingProgress = START_AFTER_TEMPLATE_MATCHING + (int)(Math.Log10((float)lSecondaryProgress) * 10);
                }

                // Caps the stored percentage at 100.
                if (lProcessingProgress > 100)
                {
                    lProcessingProgress = 100;
                }

                ism.setBriefcaseItem(token + "_processProgress", lProcessingProgress);
            }
            return lProcessingProgress;
        }
    }

    /// <summary>
    /// Carries template configuration between a Match pause and ResumeBriefcaseImport. Entries are
    /// collected with Add, turned into BriefcaseInfo by MakeBriefcaseInfoList, edited by the caller
    /// and sent back.
    /// </summary>
    public class BriefcaseTemplateConfigureInfoList
    {
        public bool ignoreAll;
        /// <summary>
        /// Set to the import token when the list is returned at a pause.
        /// </summary>
        public string resumeToken;
        public bool canCreateTemplate;

        private List<BriefcaseTemplateConfigureInfo> m_infoList;
        /// <summary>
        /// Null until MakeBriefcaseInfoList runs with at least one entry.
        /// </summary>
        public BriefcaseTemplateConfigureInfo[] BriefcaseInfo;

        public BriefcaseTemplateConfigureInfoList()
        {
            this.canCreateTemplate = true;
            m_infoList = new List<BriefcaseTemplateConfigureInfo>();
        }

        public bool Add(BriefcaseTemplateConfigureInfo info)
        {
            this.m_infoList.Add(info);
            return true;
        }

        /// <summary>
        /// For an empty list it returns false and leaves BriefcaseInfo null; the Match case then
        /// skips the pause.
        /// </summary>
        public bool MakeBriefcaseInfoList()
        {
            if (m_infoList.Count > 0)
            {
                BriefcaseInfo = m_infoList.ToArray();
                return true;
            }

            return false;
        }
    }

    /// <summary>
    /// Holds one briefcase template's state. briefcaseTemplateName is the name the importer
    /// reported and serves as the pairing key; action, matchTemplate and name hold the caller's
    /// choices.
    /// </summary>
    public class BriefcaseTemplateConfigureInfo
    {
        public string briefcaseTemplateName;
        public LFSO91Lib.Briefcase_Property_Action action;
        public string matchTemplate;
        public string name;
        public string[] validTemplateNames;
    }
}
