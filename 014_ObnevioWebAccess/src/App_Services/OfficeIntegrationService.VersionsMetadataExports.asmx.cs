using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Web;
using System.Web.Services;
using System.Xml.Serialization;

using Obnevio.RepositoryAccess;

using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.Util;

namespace Obnevio.WebAccess.App_Services
{
    /// <summary>
    /// Provides various methods to Obnevio Office Integration to interact with Obnevio Server.
    /// </summary>
    public partial class OfficeIntegrationService : System.Web.Services.WebService
    {
        /// <summary>Update the version comment, and add/remove labels for a document.</summary>
        /// <param name="repositoryName">Repository the document is in.</param>
        /// <param name="entryId">Entry id of the document.</param>
        /// <param name="version">Numerical version of the document.</param>
        /// <param name="details">The updated version details, including comment and list of labels to be added and deleted.</param>
        /// <returns>Whether the process completed successfully.</returns>
        [WebMethod(EnableSession = true)]
        public OfficeIntegrationService.OPResult UpdateDocumentVersion(
            string repositoryName,
            int entryId,
            int version,
            OPVersionDetails details)
        {
            Obnevio.WebAccess.Common.CallTracer tracer = Obnevio.WebAccess.Common.CallTracer.GetCallTracer();
            tracer.TraceMethod(null, "UpdateDocumentVersion", "c:\\agent\\15338\\s\\Source\\WebAccess\\App_Services\\OfficeIntegrationService.asmx.cs", 2907
            );

            using (OfficeIntegrationService.OPDebug debug = new OPDebug(new object[] { repositoryName }))
            using (OfficeIntegrationDocumentManager docMgr = OfficeIntegrationDocumentManager.GetDocumentManager(repositoryName))
            {
                try
                {
                    WARepository repo = ConnectionManager.GetConnectionManager(Session).GetRepositoryByName(repositoryName, false);

                    DocumentVersion docVersion;
                    docVersion = (DocumentVersion)docMgr.GetDocument(repo, entryId, true).GetVersionHistory().Where(v => v.Version == version).FirstOrDefault();

                    if (details.SaveComment && !String.IsNullOrEmpty(details.Comment))
                        docVersion.Comment = details.Comment;
                    foreach (string label in details.AddedLabels)
                        docVersion.AddLabel(label, LabelConflictStrategy.SkipLabel);
                    foreach (string label in details.DeletedLabels)
                        docVersion.RemoveLabel(label);

                    docVersion.Save();
                    debug.Result = new OPResult(true);
                }
                catch (Exception ex) {
                    debug.Result = new OPResult(ex);
                }
                return debug.Result;
            }
        }

        /// <summary>
        /// Update the classification level of a document
        /// </summary>
        /// <param name="repositoryName">Repository the document is in</param>
        /// <param name="entryId">Entry id of the document</param>
        /// <param name="clsLevel">New classification level of the document in the repository, the acceptable
        /// range depends on the repository setting</param>
        /// <returns>Whether the process completed successfully</returns>
        [WebMethod(EnableSession = true)]
        public OfficeIntegrationService.OPResult UpdateEntryClassificationLevel(
            string repositoryName,
            int entryId,
            int clsLevel)
        {
            Obnevio.WebAccess.Common.CallTracer tracer = Obnevio.WebAccess.Common.CallTracer.GetCallTracer();
            tracer.TraceMethod(null, "UpdateEntryClassificationLevel", "c:\\agent\\15338\\s\\Source\\WebAccess\\App_Services\\OfficeIntegrationService.asmx.cs", 2939
            );

            using (OfficeIntegrationService.OPDebug debug = new OPDebug(new object[] { repositoryName }))
            using (OfficeIntegrationDocumentManager docMgr = OfficeIntegrationDocumentManager.GetDocumentManager(repositoryName))
            {
                try
                {
                    if (clsLevel >= 0)
                    {
                        WARepository repo = ConnectionManager.GetConnectionManager(Session).GetRepositoryByName(repositoryName, false);
                        DocumentInfo doc = docMgr.GetDocument(repo, entryId, true);
                        if (doc.ClassificationLevel != clsLevel)
                        {
                            doc.ClassificationLevel = clsLevel;
                            doc.Save();
                        }
                    }

                    debug.Result = new OPResult(true);
                }
                catch (Exception ex) {
                    debug.Result = new OPResult(ex);
                }
                return debug.Result;
            }
        }

        /// <summary>
        /// Get information about a version of a document.
        /// </summary>
        /// <param name="repositoryName">Repository the document is in</param>
        /// <param name="entryId">Entry id of the document</param>
        /// <param name="version">Numerical version of the document</param>
        /// <returns>Document version info</returns>
        [WebMethod(EnableSession = true)]
        public OfficeIntegrationService.OPDataResult<OPDocumentVersion> GetDocumentVersion(
            string repositoryName,
            int entryId,
            int version)
        {
            Obnevio.WebAccess.Common.CallTracer tracer = Obnevio.WebAccess.Common.CallTracer.GetCallTracer();
            tracer.TraceMethod(null, "GetDocumentVersion", "c:\\agent\\15338\\s\\Source\\WebAccess\\App_Services\\OfficeIntegrationService.asmx.cs", 2971
            );

            using (OPDebug debug = new OPDebug(new object[] { repositoryName }))
            using (OfficeIntegrationDocumentManager docMgr = OfficeIntegrationDocumentManager.GetDocumentManager(repositoryName))
            {
                try
                {
                    WARepository repo = ConnectionManager.GetConnectionManager(Session).GetRepositoryByName(repositoryName, false);
                    OPDocumentVersion OPDocumentVersion1;
                    OPDocumentVersion1 = OPDocumentVersion.Create(
                        (DocumentVersion)docMgr.GetDocument(repo, entryId, true)
                        .GetVersionHistory().
                        Where(ver => ver.Version == version).First());

                    debug.Result = new OPDataResult<OPDocumentVersion>(OPDocumentVersion1);
                }
                catch (Exception ex) {
                    debug.Result = new OPDataResult<OPDocumentVersion>(ex);
                }
                return debug.Result as OPDataResult<OPDocumentVersion>;
            }
        }

        /// <summary>
        /// Delete a particular version of a document.
        /// </summary>
        /// <param name="repositoryName">Repository the document is in.</param>
        /// <param name="entryId">Entry id of the document.</param>
        /// <param name="version">Numerical version of the document.</param>
        /// <returns>Whether the process completed successfully.</returns>
        [WebMethod(EnableSession = true)]
        public OfficeIntegrationService.OPResult DeleteVersion(
            string repositoryName,
            int entryId,
            int version)
        {
            Obnevio.WebAccess.Common.CallTracer tracer = Obnevio.WebAccess.Common.CallTracer.GetCallTracer();
            tracer.TraceMethod(null, "DeleteVersion", "c:\\agent\\15338\\s\\Source\\WebAccess\\App_Services\\OfficeIntegrationService.asmx.cs", 2996
            );

            using (OfficeIntegrationService.OPDebug debug = new OPDebug(new object[] { repositoryName }))
            using (OfficeIntegrationDocumentManager docMgr = OfficeIntegrationDocumentManager.GetDocumentManager(repositoryName))
            {
                try
                {
                    WARepository repo = ConnectionManager.GetConnectionManager(Session).GetRepositoryByName(repositoryName, false);
                    IDocumentVersion docVersion;
                    docVersion = docMgr.GetDocument(repo, entryId, true).GetVersionHistory().Where(v => v.Version == version).FirstOrDefault();
                    if (docVersion != null)
                    {
                        docVersion.Delete(String.Empty);
                        docVersion.Save();
                        debug.Result = new OPResult(true);
                    }
                }
                catch (Exception ex) {
                    debug.Result = new OPResult(ex);
                }
                return debug.Result;
            }
        }

        /// <summary>
        /// Retrieves the version history for a document entry.
        /// </summary>
        [WebMethod(EnableSession = true)]
        public OPDataResult<OPVersionHistory> RetrieveVersionHistory(
            string repositoryName,
            int entryId)
        {
            Obnevio.WebAccess.Common.CallTracer tracer = Obnevio.WebAccess.Common.CallTracer.GetCallTracer();
            tracer.TraceMethod(null, "RetrieveVersionHistory", "c:\\agent\\15338\\s\\Source\\WebAccess\\App_Services\\OfficeIntegrationService.asmx.cs", 3046
            );

            using (OPDebug debug = new OPDebug(new object[] { repositoryName }))
            using (OfficeIntegrationDocumentManager docMgr = OfficeIntegrationDocumentManager.GetDocumentManager(repositoryName))
            {
                try
                {
                    WARepository repo = ConnectionManager.GetConnectionManager(Session).GetRepositoryByName(repositoryName, false);

                    DocumentInfo doc = docMgr.GetDocument(repo, entryId, true);
                    debug.Result = new OPDataResult<OPVersionHistory>(OPDocumentVersion.CreateVersionHistory(doc));
                }
                catch (Exception e) {
                    debug.Result = new OPDataResult<OPVersionHistory>(e);
                }
                return debug.Result as OPDataResult<OPVersionHistory>;
            }
        }
        [WebMethod(EnableSession = true)]
        public OPDataResult<OPDocumentVersionDifferences> GetVersionDiff(
            string repositoryName,
            int entryId,
            int version1,
            int version2)
        {
            Obnevio.WebAccess.Common.CallTracer tracer = Obnevio.WebAccess.Common.CallTracer.GetCallTracer();
            tracer.TraceMethod(null, "GetVersionDiff", "c:\\agent\\15338\\s\\Source\\WebAccess\\App_Services\\OfficeIntegrationService.asmx.cs", 3069
            );

            using (OPDebug debug = new OPDebug(new object[] { repositoryName }))
            using (OfficeIntegrationDocumentManager docMgr = OfficeIntegrationDocumentManager.GetDocumentManager(repositoryName))
            {
                try
                {
                    WARepository repo = ConnectionManager.GetConnectionManager(Session).GetRepositoryByName(repositoryName, false);
                    DocumentInfo doc = docMgr.GetDocument(repo, entryId, true);
                    debug.Result = new OPDataResult<OPDocumentVersionDifferences>(OPDocumentVersionDifferences.Create(doc.GetVersionDifferences(version1, version2)));
                }
                catch (Exception ex) {
                    debug.Result = new OPDataResult<OPDocumentVersionDifferences>(ex);
                }
                return debug.Result as OPDataResult<OPDocumentVersionDifferences>;
            }
        }

        /// <summary>
        /// Retrieve metadata.
        /// </summary>
        /// <param name="repositoryName">Repository the document is in</param>
        /// <param name="entryId">Entry id of the entry</param>
        /// <returns>Metadata result with the OPMetadataValue</returns>
        [WebMethod(EnableSession = true)]
        public OfficeIntegrationService.OPMetadataResult GetEntryMetadata(
            string repositoryName,
            int entryId)
        {
            Obnevio.WebAccess.Common.CallTracer tracer = Obnevio.WebAccess.Common.CallTracer.GetCallTracer();
            tracer.TraceMethod(null, "GetEntryMetadata", "c:\\agent\\15338\\s\\Source\\WebAccess\\App_Services\\OfficeIntegrationService.asmx.cs", 3098
            );

            using (OfficeIntegrationService.OPDebug debug = new OPDebug(new object[] { repositoryName, entryId }))
            {
                try
                {
                    WARepository repo = ConnectionManager.GetConnectionManager(Session).GetRepositoryByName(repositoryName, false);
                    debug.Result = new OPMetadataResult(OPMetadataValue.Get(repo, entryId));
                }
                catch (Exception e) {
                    debug.Result = new OPMetadataResult(e);
                }
                return debug.Result as OPMetadataResult;
            }
        }

        /// <summary>
        /// Update the metadata for a document entry.
        /// </summary>
        /// <param name="repositoryName">Repository the document is in</param>
        /// <param name="entryId">Entry id of the entry</param>
        /// <param name="metadata">Metadata values to be set</param>
        /// <returns>Metadata result</returns>
        [WebMethod(EnableSession = true)]
        public OfficeIntegrationService.OPMetadataResult SetEntryMetadata(
            string repositoryName,
            int entryId,
            OPMetadataValue metadata)
        {
            Obnevio.WebAccess.Common.CallTracer tracer = Obnevio.WebAccess.Common.CallTracer.GetCallTracer();
            tracer.TraceMethod(null, "SetEntryMetadata", "c:\\agent\\15338\\s\\Source\\WebAccess\\App_Services\\OfficeIntegrationService.asmx.cs", 3120
            );

            using (OfficeIntegrationService.OPDebug debug = new OPDebug(new object[] { repositoryName, entryId }))
            using (OfficeIntegrationDocumentManager docMgr = OfficeIntegrationDocumentManager.GetDocumentManager(repositoryName))
            {
                try
                {
                    WARepository repo = ConnectionManager.GetConnectionManager(Session).GetRepositoryByName(repositoryName, false);
                    OPMetadataValue.Set(docMgr, repo, entryId, metadata);
                    debug.Result = new OPMetadataResult();
                }
                catch (Exception e) {
                    debug.Result = new OPMetadataResult(e);
                }
                return debug.Result as OPMetadataResult;
            }
        }

        /// <summary>
        /// Retrieve full information about a template including template name, prompt after import and navigation template id
        /// </summary>
        /// <param name="repositoryName">Repository the template is in</param>
        /// <param name="templateId">Template ID of the template</param>
        /// <param name="maxListCount">Maximum number of entries for a list type field</param>
        /// <returns>Template result with OPTemplate</returns>
        [WebMethod(EnableSession = true)]
        public OfficeIntegrationService.OPTemplateResult GetFullTemplate(
            string repositoryName,
            int templateId,
            int maxListCount)
        {
            Obnevio.WebAccess.Common.CallTracer tracer = Obnevio.WebAccess.Common.CallTracer.GetCallTracer();
            tracer.TraceMethod(null, "GetFullTemplate", "c:\\agent\\15338\\s\\Source\\WebAccess\\App_Services\\OfficeIntegrationService.asmx.cs", 3144
            );

            using (OfficeIntegrationService.OPDebug debug = new OPDebug(new object[] { repositoryName }))
            {
                try
                {
                    WARepository repo = ConnectionManager.GetConnectionManager(Session).GetRepositoryByName(repositoryName, false);
                    debug.Result = new OPTemplateResult(OPTemplate.GetFullTemplate(repo, templateId, maxListCount));
                }
                catch (Exception e) {
                    debug.Result = new OPTemplateResult(e);
                }
                return debug.Result as OPTemplateResult;
            }
        }

        /// <summary>
        /// Get all form fields that need updating from passed in form data.
        /// </summary>
        /// <param name="repositoryName">Repository the template is in</param>
        /// <param name="templateId">Template id of particular template</param>
        /// <param name="firstLoadOrTemplateChange">Whether it's the first load of form data or template is changed</param>
        /// <param name="fieldData">Form data, modified form data if is not the first load: changed, new or deleted fields</param>
        /// <param name="fieldDatum">Field whose data has changed, parent field if it has variable fields, otherwise an empty value</param>
        /// <returns>Form result with the form data</returns>
        [WebMethod(EnableSession = true)]
        public OfficeIntegrationService.OPDataResult<OfficeIntegrationService.OPFieldValue[]> GetFormFieldsNeedUpdate(
            string repositoryName,
            int templateId,
            bool firstLoadOrTemplateChange,
            OPFieldValue[] fieldData,
            OPFieldValue fieldDatum)
        {
            Obnevio.WebAccess.Common.CallTracer tracer = Obnevio.WebAccess.Common.CallTracer.GetCallTracer();
            tracer.TraceMethod(null, "GetFormFieldsNeedUpdate", "c:\\agent\\15338\\s\\Source\\WebAccess\\App_Services\\OfficeIntegrationService.asmx.cs", 3168
            );

            using (OfficeIntegrationService.OPDebug debug = new OPDebug(new object[] { repositoryName }))
            {
                try
                {
                    WARepository repo = ConnectionManager.GetConnectionManager(Session).GetRepositoryByName(repositoryName, false);

                    Dictionary<string, object[]> fieldValues = new Dictionary<string, object[]>();
                    foreach (OPFieldValue fieldVal in fieldData)
                    {
                        fieldValues.Add(fieldVal.FieldName, fieldVal.FieldValue);
                    }
                    int fieldId = fieldDatum.FieldId;
                    object[] value = fieldDatum.FieldValue;
                    debug.Result = new OPDataResult<OPFieldValue[]>(OPTemplate.GetFormFieldsNeedUpdate(repo, templateId, fieldId, firstLoadOrTemplateChange, fieldValues, value));
                }
                catch (Exception e) {
                    debug.Result = new OPDataResult<OPFieldValue[]>(e);
                }
                return debug.Result as OPDataResult<OPFieldValue[]>;
            }
        }

        /// <summary>
        /// Retrieve full information about a template including template name, prompt after import and navigation template id
        /// </summary>
        /// <param name="repositoryName">Repository the template is in</param>
        /// <param name="templateName">Name of the template</param>
        /// <returns>Template result with OPTemplate</returns>
        [WebMethod(EnableSession = true)]
        public OfficeIntegrationService.OPTemplateResult GetTemplateByName(
            string repositoryName,
            string templateName)
        {
            Obnevio.WebAccess.Common.CallTracer tracer = Obnevio.WebAccess.Common.CallTracer.GetCallTracer();
            tracer.TraceMethod(null, "GetTemplateByName", "c:\\agent\\15338\\s\\Source\\WebAccess\\App_Services\\OfficeIntegrationService.asmx.cs", 3198
            );

            using (OfficeIntegrationService.OPDebug debug = new OPDebug(new object[] { repositoryName }))
            {
                try
                {
                    WARepository repo = ConnectionManager.GetConnectionManager(Session).GetRepositoryByName(repositoryName, false);
                    debug.Result = new OPTemplateResult(OPTemplate.GetTemplateByName(repo, templateName));
                }
                catch (Exception e) {
                    debug.Result = new OPTemplateResult(e);
                }
                return debug.Result as OPTemplateResult;
            }
        }

        /// <summary>
        /// Retrieve information about a field including field name, list values (for list option fields only)
        /// </summary>
        /// <param name="repositoryName">Repository the field is in</param>
        /// <param name="fieldsName">Names of fields</param>
        /// <param name="maxListCount">Maximum number of entries for a list type field</param>
        /// <returns>Field result with OPField</returns>
        [WebMethod(EnableSession = true)]
        public OfficeIntegrationService.OPDataResult<OPField[]> GetFieldsByName(
            string repositoryName,
            string[] fieldsName,
            int maxListCount)
        {
            Obnevio.WebAccess.Common.CallTracer tracer = Obnevio.WebAccess.Common.CallTracer.GetCallTracer();
            tracer.TraceMethod(null, "GetFieldsByName", "c:\\agent\\15338\\s\\Source\\WebAccess\\App_Services\\OfficeIntegrationService.asmx.cs", 3222
            );

            using (OfficeIntegrationService.OPDebug debug = new OPDebug(new object[] { repositoryName }))
            {
                try
                {
                    WARepository repo = ConnectionManager.GetConnectionManager(Session).GetRepositoryByName(repositoryName, false);
                    debug.Result = new OPDataResult<OPField[]>(OPField.RetrieveFieldsByName(repo, fieldsName, maxListCount));
                }
                catch (Exception e) {
                    debug.Result = new OPDataResult<OPField[]>(e);
                }
                return debug.Result as OPDataResult<OPField[]>;
            }
        }

        /// <summary>
        /// Retrieve information about a tag including tag name and tag value
        /// </summary>
        /// <param name="repositoryName">Repository the tag is in</param>
        /// <param name="tagsName">Names of tags</param>
        /// <returns>Tag result with OPTag</returns>
        [WebMethod(EnableSession = true)]
        public OfficeIntegrationService.OPDataResult<OPTag[]> GetTagsByName(
            string repositoryName,
            string[] tagsName)
        {
            Obnevio.WebAccess.Common.CallTracer tracer = Obnevio.WebAccess.Common.CallTracer.GetCallTracer();
            tracer.TraceMethod(null, "GetTagsByName", "c:\\agent\\15338\\s\\Source\\WebAccess\\App_Services\\OfficeIntegrationService.asmx.cs", 3244
            );

            using (OfficeIntegrationService.OPDebug debug = new OPDebug(new object[] { repositoryName }))
            {
                try
                {
                    WARepository repo = ConnectionManager.GetConnectionManager(Session).GetRepositoryByName(repositoryName, false);
                    debug.Result = new OPDataResult<OPTag[]>(OPTag.RetrieveTagsByName(repo, tagsName));
                }
                catch (Exception e) {
                    debug.Result = new OPDataResult<OPTag[]>(e);
                }
                return debug.Result as OPDataResult<OPTag[]>;
            }
        }

        /// <summary>
        /// Export electronic document contents for the specific range from the last version of a document
        /// </summary>
        /// <param name="repositoryName">Repository the document is in</param>
        /// <param name="docId">Entry ID of the document</param>
        /// <param name="range">Export range (start, end) and token</param>
        /// <param name="reason">Reason for which the document is being exported</param>
        /// <returns>Exported electronic document data</returns>
        [WebMethod(EnableSession = true)]
        public OfficeIntegrationService.OPExportResult ExportDocument(
            string repositoryName,
            int docId,
            OfficeIntegrationService.OPElectDocExportRange range,
            OfficeIntegrationService.OPAuditReason reason)
        {
            Obnevio.WebAccess.Common.CallTracer tracer = Obnevio.WebAccess.Common.CallTracer.GetCallTracer();
            tracer.TraceMethod(null, "ExportDocument", "c:\\agent\\15338\\s\\Source\\WebAccess\\App_Services\\OfficeIntegrationService.asmx.cs", 4277
            );

            using (OfficeIntegrationService.OPDebug debug = new OPDebug(new object[] { repositoryName }))
            {
                try
                {
                    OfficeIntegrationService.OPExportResult packet = new OPExportResult();
                    Token tmpToken = Token.TryParse(range.Token);
                    
                    // General approach for populating this packet object is as follows:
                    // If our range doesn't specify a token for a cached content representation,
                    // we:
                    //    1) export the document to a temporary cached content representation
                    //    2) set the token equal to the token to this cached content
                    //       representation
                    
                    if (tmpToken == null)
                    {
                        String extension;
                        long fileSize;
                        tmpToken = ExportElectDocumentToTemp(repositoryName, docId, reason, out extension, out fileSize);
                        packet.Extension = extension;
                        packet.Size = fileSize;
                        packet.Token = tmpToken.ToString();
                    }
                    
                    packet.Token = tmpToken.ToString();
                    
                    // Set the range data in the return packet
                    using (FileStream s = UploadManager.OpenFileReadStream(tmpToken))
                    {
                        s.Seek(range.Start, SeekOrigin.Begin);
                        byte[] buffer = new byte[(int)Math.Min(s.Length - range.Start, range.End - range.Start)];
                        s.Read(buffer, 0, buffer.Length);
                        
                        packet.RangeData = buffer;
                    }
                    
                    debug.Result = packet;
                }
                catch (Exception ex)
                {
                    debug.Result = new OPExportResult(ex);
                }
                return debug.Result as OPExportResult;
            }
        }

        /// <summary>
        /// Export electronic document contents for the specific range
        /// </summary>
        /// <param name="repositoryName">Repository the document is in</param>
        /// <param name="docId">Entry ID of the document</param>
        /// <param name="version">Numerical version of the document</param>
        /// <param name="range">Export range (start, end) and token</param>
        /// <param name="reason">Reason for which the document is being exported</param>
        /// <returns>Exported electronic document data</returns>
        [WebMethod(EnableSession = true)]
        public OfficeIntegrationService.OPExportResult ExportDocumentVersion(
            string repositoryName,
            int docId,
            int version,
            OfficeIntegrationService.OPElectDocExportRange range,
            OfficeIntegrationService.OPAuditReason reason)
        {
            Obnevio.WebAccess.Common.CallTracer tracer = Obnevio.WebAccess.Common.CallTracer.GetCallTracer();
            tracer.TraceMethod(null, "ExportDocumentVersion", "c:\\agent\\15338\\s\\Source\\WebAccess\\App_Services\\OfficeIntegrationService.asmx.cs", 4321
            );

            using (OfficeIntegrationService.OPDebug debug = new OPDebug(new object[] { repositoryName }))
            using (OfficeIntegrationDocumentManager docMgr = OfficeIntegrationDocumentManager.GetDocumentManager(repositoryName))
            {
                try
                {
                    OfficeIntegrationService.OPExportResult packet = new OPExportResult();
                    Token tmpToken = Token.TryParse(range.Token);
                    
                    // General approach for populating this packet object is as follows:
                    // If our range doesn't specify a token for a cached content representation,
                    // we:
                    //    1) export the document to a temporary cached content representation
                    //    2) set the token equal to the token to this cached content
                    //       representation
                    
                    if (range == null || string.IsNullOrEmpty(range.Token))
                    {
                        String extension;
                        long fileSize;
                        tmpToken = ExportDocVerToTemp(docMgr, repositoryName, docId, version, reason, out extension, out fileSize);
                        packet.Extension = extension;
                        packet.Size = fileSize;
                        packet.Token = tmpToken.ToString();
                    }
                    
                    packet.Token = tmpToken.ToString();
                    
                    // Write the range data into the packet
                    IStoredContent tmpContent = new TempContent() { Token = tmpToken, SessionId = Session.SessionID };
                    using (FileStream s = new FileStream(ExportServiceManager.Instance.DataStore.GetLocalFile(tmpContent), FileMode.Open, FileAccess.Read))
                    {
                        s.Seek(range.Start, SeekOrigin.Begin);
                        byte[] buffer = new byte[(int)Math.Min(s.Length - range.Start, range.End - range.Start)];
                        s.Read(buffer, 0, buffer.Length);
                        
                        packet.RangeData = buffer;
                    }
                    
                    debug.Result = packet;
                }
                catch (Exception ex)
                {
                    debug.Result = new OPExportResult(ex);
                }
                return debug.Result as OPExportResult;
            }
        }

        /// <summary>
        /// Export document image file contents for the specific range
        /// </summary>
        /// <param name="repositoryName">Repository the image file is in</param>
        /// <param name="docId">Entry ID of the document</param>
        /// <param name="range">Export range (start, end), token, image entry ids and copy index</param>
        /// <returns>Exported document image data</returns>
        [WebMethod(EnableSession = true)]
        public OfficeIntegrationService.OPDocImagesExportResult ExportDocumentImages(
            string repositoryName,
            int docId,
            OfficeIntegrationService.OPDocImagesExportRange range)
        {
            Obnevio.WebAccess.Common.CallTracer tracer = Obnevio.WebAccess.Common.CallTracer.GetCallTracer();
            tracer.TraceMethod(null, "ExportDocumentImages", "c:\\agent\\15338\\s\\Source\\WebAccess\\App_Services\\OfficeIntegrationService.asmx.cs", 4367
            );

            using (OfficeIntegrationService.OPDebug debug = new OPDebug(new object[] { repositoryName }))
            {
                try
                {
                    OfficeIntegrationService.OPDocImagesExportResult packet = new OPDocImagesExportResult();
                    Token tmpToken = Token.TryParse(range.Token);
                    int nextPageId = range.NextPageId;
                    int pageLeft = range.PageLeft;

                    if (tmpToken == null)
                    {
                        long fileSize;
                        tmpToken = ExportDocumentImageToTemp(repositoryName, docId, range.CurrentPageId, out pageLeft, out nextPageId, out fileSize);
                        packet.Size = fileSize;
                    }

                    packet.PageLeft = pageLeft;
                    packet.NextPageId = nextPageId;

                    if (tmpToken != null)
                    {
                        packet.Token = tmpToken.ToString();

                        // Write the range data into the packet
                        IStoredContent tmpContent = new TempContent() { Token = tmpToken, SessionId = Session.SessionID };
                        using (FileStream s = new FileStream(ExportServiceManager.Instance.DataStore.GetLocalFile(tmpContent), FileMode.Open, FileAccess.Read))
                        {
                            s.Seek(range.Start, SeekOrigin.Begin);
                            byte[] buffer = new byte[(int)Math.Min(s.Length - range.Start, range.End - range.Start)];
                            s.Read(buffer, 0, buffer.Length);

                            packet.RangeData = buffer;
                        }
                    }

                    debug.Result = packet;
                }
                catch (Exception ex)
                {
                    debug.Result = new OPDocImagesExportResult(ex);
                }
                return debug.Result as OPDocImagesExportResult;
            }
        }
        private static byte[] TrimBuffer(byte[] buffer, int length)
        {
            if (buffer != null && buffer.Length > length)
            {
                byte[] newBuffer = new byte[length];
                Array.Copy(buffer, newBuffer, length);
                return newBuffer;
            }
            return buffer;
        }

        /// <summary>
        /// Import electronic document content using the cached contents representation
        /// </summary>
        /// <param name="repositoryName">Repository the document is in</param>
        /// <param name="docId">Entry ID of a document</param>
        /// <param name="efile">Electronic document content data to import</param>
        /// <returns>Import info (cached contents representation token, page count, text token)</returns>
        [WebMethod(EnableSession = true)]
        public OfficeIntegrationService.OPElectImportResult ImportElectDocument(
            string repositoryName,
            int docId,
            OfficeIntegrationService.OPElectDocImportData efile)
        {
            Obnevio.WebAccess.Common.CallTracer tracer = Obnevio.WebAccess.Common.CallTracer.GetCallTracer();
            tracer.TraceMethod(null, "ImportElectDocument", "c:\\agent\\15338\\s\\Source\\WebAccess\\App_Services\\OfficeIntegrationService.asmx.cs", 4427
            );

            using (OfficeIntegrationService.OPDebug debug = new OPDebug(new object[] { repositoryName }))
            using (OfficeIntegrationDocumentManager docMgr = OfficeIntegrationDocumentManager.GetDocumentManager(repositoryName))
            {
                try
                {
                    bool noToken = efile == null ||
                        string.IsNullOrEmpty(efile.ElectFileToken);
                    bool lastRange = efile != null &&
                        !efile.HasMoreElect &&
                        !efile.HasMoreText;

                    Token eToken = null,
                          tToken = null;

                    // Determine if we have all the original cached contents representations
                    // needed to import the document
                    if (noToken)
                    {
                        eToken = UploadManager.CreateFile(docMgr.m_repo.WebStorageSessionId, TrimBuffer(efile.Data, efile.ElectDadaLength));
                        if (efile.HasText)
                            tToken = UploadManager.CreateFile(docMgr.m_repo.WebStorageSessionId, TrimBuffer(efile.TextData, efile.TextLength));
                    }
                    else
                    {
                        eToken = Token.TryParse(efile.ElectFileToken);
                        tToken = Token.TryParse(efile.TextToken);

                        // Write the range data into the cached contents respresentation
                        eToken = UploadManager.WriteFile(eToken, TrimBuffer(efile.Data, efile.ElectDadaLength));

                        if (efile.HasText)
                            tToken = UploadManager.WriteFile(tToken, TrimBuffer(efile.TextData, efile.TextLength));
                    }

                    // Import the document if this corresponds to the last range being
                    // exported
                    if (lastRange)
                    {
                        ImportElectFromTemp(docMgr, repositoryName, docId, eToken, tToken, efile.AutoGenerateText, efile.Extension);
                    }

                    // Set the results object with the new cached contents representation
                    // tokens
                    debug.Result = new OPElectImportResult()
                    {
                        ElectFileToken = (eToken == null ? "" : eToken.ToString()),
                        TextToken = (tToken == null ? "" : tToken.ToString()),
                    };
                }
                catch (Exception ex) {
                    debug.Result = new OPElectImportResult(ex);
                }
                return debug.Result as OPElectImportResult;
            }
        }
    }
}
