/*
 * Exposes repository administration as web methods: the dashboard, tags, document links,
 * certificates, templates and fields with their security, trustees, records management, secure
 * shares, locks, long operations and repository options. Nearly every method follows one path:
 * resolve the caller's WARepository from the ASP.NET session by repoName through
 * ConnectionManager.GetRepositoryHelper, ask MetadataManagementHelper for the handler for one
 * area, delegate the call, and rethrow any failure through ErrorHandler.Standardize. Most methods
 * first record themselves with the shared CallTracer. A few add checks before delegating:
 * system-manager sign-in, secure-share enablement, administrative privileges, or cloud-only
 * changes to the submitted configuration. The class keeps no state of its own beyond the request
 * context it inherits.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Web;
using System.Web.SessionState;
using System.Text.RegularExpressions;
using Contracts.WebAccess;
using Obnevio.DocumentServices;
using Newtonsoft.Json;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.FileShare;
using Obnevio.WebAccess.Common.FileShare.DataObjects;
using Obnevio.WebAccess.Common.Management;
using Obnevio.WebAccess.Common.UserSettings;
using Obnevio.WebAccess.Common.Util;
using Obnevio.WebAccess.Resources;
using Web.Util.Cloud;
using Obnevio.RepositoryAccess;
using SystemFieldType = Obnevio.RepositoryAccess.FieldType;
using RepoPrivileges = Obnevio.RepositoryAccess.Privileges;

namespace WebAccessServices.HttpHandlers
{
  /// <summary>
  /// Implementing IReadOnlySessionState asks ASP.NET for read-only access to session state, which
  /// every method needs because the repository connection is looked up from this.context.Session.
  /// No method here writes to the session directly; repository changes go through the handlers
  /// returned by MetadataManagementHelper.
  /// </summary>
  internal class MetadataManagementService : BaseWAIHttpHandler, IReadOnlySessionState, IRequiresSessionState, IMetadataManagementService
  {
    #region dashboard

    /// <summary>
    /// Get the repository's current statistics
    /// </summary>
    [WAWebMethod]
    public RepositoryStats GetRepositoryActivities(string repoName)
    {
      // The trace call sits before the try block, so a failure inside the tracer itself reaches
      // the caller without passing through ErrorHandler.Standardize. The same placement is used in
      // the other traced methods.
      CallTracer.GetCallTracer().TraceMethod((object) null, "GetRepositoryActivities", "c:\\agent\\15338\\s\\Source\\WebAccessServices\\HttpHandlers\\MetadataManagementService.cs", 28);
      // Any exception raised while resolving the repository or reading statistics is caught below
      // and replaced by the exception that ErrorHandler.Standardize returns, so callers get one
      // error form for the whole service.
      try
      {
        // Resolves the repository connection held in the caller's session for this name. Every
        // privilege check and helper call below works against this one object, so all figures come
        // from the same session.
        WARepository waRepository = ConnectionManager.GetRepositoryHelper(this.context.Session, repoName);
        WebAccessSession.GetSessionObject(this.context.Session);
        // The flag is true only in cloud mode. There, the session counts and long-operation count
        // are never filled in, even for a user who holds ManageConnections.
        bool flag = OperationMode.Mode == Obnevio.WebAccess.Common.Util.Mode.Cloud;
        // Properties left unset keep their default values, so a user without the needed privileges
        // gets a partly empty result rather than an error. For example, a user with ManageDatabase
        // but not ManageConnections, on-premise, gets CheckedOutDocCount and LockedDocCount, while
        // SessionInfo and CurrentActionCount stay at their defaults.
        RepositoryStats repositoryStats = new RepositoryStats();
        // Both conditions must hold: ManageConnections on this session, and not cloud mode.
        // HasAnyPrivileges is called first, so the privilege is looked up even in cloud mode.
        if (waRepository.SessionAdapter.HasAnyPrivileges(RepoPrivileges.ManageConnections) && !flag)
        {
          // Session counts and the active long-operation count are read through separate handlers,
          // one for sessions and one for long operations, each built from the same repository.
          repositoryStats.SessionInfo = MetadataManagementHelper.GetSession(waRepository).GetSessionCounts();
          repositoryStats.CurrentActionCount = MetadataManagementHelper.GetLongOperation(waRepository).GetLongOperationCount();
        }
        // This check does not depend on the cloud flag, so document-in-use counts are reported in
        // both modes whenever the user has ManageDatabase.
        if (waRepository.SessionAdapter.HasAnyPrivileges(RepoPrivileges.ManageDatabase))
        {
          // GetDocInUse is called twice, once per count, so the checked-out and locked figures
          // come from two handler calls and are two separate reads.
          repositoryStats.CheckedOutDocCount = MetadataManagementHelper.GetDocInUse(waRepository).GetCheckedOutDocCount();
          repositoryStats.LockedDocCount = MetadataManagementHelper.GetDocInUse(waRepository).GetLockedDocCount();
        }
        return repositoryStats;
      }
      catch (Exception ex)
      {
        // The exception object returned by Standardize is what gets thrown. The original exception
        // is passed in as its argument, so whatever detail Standardize keeps comes from it. Every
        // catch block in this class uses the same line.
        throw ErrorHandler.Standardize(ex);
      }
    }
    #endregion dashboard

    #region tags

    /// <summary>
    /// Get all tags
    /// </summary>
    [WAWebMethod]
    public TagDefinition[] GetAllTagDefinitions(string repoName)
    {
      CallTracer.GetCallTracer().TraceMethod((object)null, "GetAllTagDefinitions", "c:\\agent\\15338\\s\\Source\\WebAccessServices\\HttpHandlers\\MetadataManagementService.cs", 61);
      try
      {
        // Lookup, handler creation and the call are chained in one expression. A repository name
        // that cannot be resolved fails inside GetRepositoryHelper and is standardized like any
        // other error.
        return MetadataManagementHelper.GetTag(ConnectionManager.GetRepositoryHelper(this.context.Session, repoName)).GetAllTagDefinitions();
      }
      catch (Exception ex)
      {
        throw ErrorHandler.Standardize(ex);
      }
    }

    /// <summary>
    /// Deletes one or more tags by their ids
    /// </summary>
    [WAWebMethod]
    public void DeleteTags(string repoName, string[] ids)
    {
      CallTracer.GetCallTracer().TraceMethod((object)null, "DeleteTags", "c:\\agent\\15338\\s\\Source\\WebAccessServices\\HttpHandlers\\MetadataManagementService.cs", 78);
      try
      {
        // Tag operations all go through the ITag handler built for this repository. The handler is
        // created fresh on each request, not cached on the service.
        ITag tag = MetadataManagementHelper.GetTag(ConnectionManager.GetRepositoryHelper(this.context.Session, repoName));
        // Tag ids arrive as strings here, while DuplicateTags below takes integers. Each handler
        // method gets the id form it declares, and no conversion happens in this class.
        tag.DeleteTags(ids);
      }
      catch (Exception ex)
      {
        throw ErrorHandler.Standardize(ex);
      }
    }

    /// <summary>
    /// Create a new tag
    /// </summary>
    [WAWebMethod]
    public string CreateTag(string repoName, WebTag webTag)
    {
      CallTracer.GetCallTracer().TraceMethod((object)null, "CreateTag", "c:\\agent\\15338\\s\\Source\\WebAccessServices\\HttpHandlers\\MetadataManagementService.cs", 95);
      try
      {
        ITag tag = MetadataManagementHelper.GetTag(ConnectionManager.GetRepositoryHelper(this.context.Session, repoName));
        // Returns the string produced by the tag handler for the newly created tag, unchanged.
        return tag.CreateTag(webTag);
      }
      catch (Exception ex)
      {
        throw ErrorHandler.Standardize(ex);
      }
    }

    /// <summary>
    /// Duplicate tags
    /// </summary>
    [WAWebMethod]
    public void DuplicateTags(string repoName, int[] tagIds)
    {
      CallTracer.GetCallTracer().TraceMethod((object)null, "DuplicateTags", "c:\\agent\\15338\\s\\Source\\WebAccessServices\\HttpHandlers\\MetadataManagementService.cs", 112);
      try
      {
        ITag tag = MetadataManagementHelper.GetTag(ConnectionManager.GetRepositoryHelper(this.context.Session, repoName));
        // Duplication is applied to the whole id array in one handler call. Any per-id handling
        // happens inside the handler.
        tag.DuplicateTags(tagIds);
      }
      catch (Exception ex)
      {
        throw ErrorHandler.Standardize(ex);
      }
    }

    /// <summary>
    /// Edits the tag.
    /// </summary>
    /// <param name="webTag">The web tag.</param>
    [WAWebMethod]
    public void EditTag(string repoName, WebTag webTag)
    {
      CallTracer.GetCallTracer().TraceMethod((object)null, "EditTag", "c:\\agent\\15338\\s\\Source\\WebAccessServices\\HttpHandlers\\MetadataManagementService.cs", 129);
      try
      {
        ITag tag = MetadataManagementHelper.GetTag(ConnectionManager.GetRepositoryHelper(this.context.Session, repoName));
        // The edited tag travels as a WebTag. It is passed through as received, with no validation
        // in this method.
        tag.EditTag(webTag);
      }
      catch (Exception ex)
      {
        throw ErrorHandler.Standardize(ex);
      }
    }
    #endregion tags

    #region docLinks

    /// <summary>
    /// Gets all docLinks.
    /// </summary>
    [WAWebMethod]
    public WebDocLink[] GetAllDocLinks(string repoName)
    {
      CallTracer.GetCallTracer().TraceMethod((object)null, "GetAllDocLinks", "c:\\agent\\15338\\s\\Source\\WebAccessServices\\HttpHandlers\\MetadataManagementService.cs", 146);
      try
      {
        // Document-link operations use the IDocLink handler. Like the tag methods, each request
        // builds a new handler from the session's repository.
        IDocLink docLink = MetadataManagementHelper.GetDocLink(ConnectionManager.GetRepositoryHelper(this.context.Session, repoName));
        // Returns the full array from the handler without filtering or paging.
        return docLink.GetAllDocLinks();
      }
      catch (Exception ex)
      {
        throw ErrorHandler.Standardize(ex);
      }
    }

    /// <summary>
    /// Removes the specified link by ID.
    /// </summary>
    /// <param name="ids">The link IDs.</param>
    [WAWebMethod]
    public void DeleteDocLinks(string repoName, string[] ids)
    {
      CallTracer.GetCallTracer().TraceMethod((object)null, "DeleteDocLinks", "c:\\agent\\15338\\s\\Source\\WebAccessServices\\HttpHandlers\\MetadataManagementService.cs", 163);
      try
      {
        IDocLink docLink = MetadataManagementHelper.GetDocLink(ConnectionManager.GetRepositoryHelper(this.context.Session, repoName));
        // Link ids are strings for delete and duplicate, matching the string[] signature of both
        // handler methods.
        docLink.DeleteDocLinks(ids);
      }
      catch (Exception ex)
      {
        throw ErrorHandler.Standardize(ex);
      }
    }

    /// <summary>
    /// Creates the link.
    /// </summary>
    /// <param name="link">The doc link.</param>
    [WAWebMethod]
    public string CreateDocLink(string repoName, WebDocLink link)
    {
      CallTracer.GetCallTracer().TraceMethod((object)null, "CreateDocLink", "c:\\agent\\15338\\s\\Source\\WebAccessServices\\HttpHandlers\\MetadataManagementService.cs", 180);
      try
      {
        IDocLink docLink = MetadataManagementHelper.GetDocLink(ConnectionManager.GetRepositoryHelper(this.context.Session, repoName));
        // Returns the string produced by CreateDocLink for the new link.
        return docLink.CreateDocLink(link);
      }
      catch (Exception ex)
      {
        throw ErrorHandler.Standardize(ex);
      }
    }

    /// <summary>
    /// Duplicates the doc links
    /// </summary>
    /// <param name="linkIds">The links to duplicate</param>
    [WAWebMethod]
    public void DuplicateDocLinks(string repoName, string[] linkIds)
    {
      CallTracer.GetCallTracer().TraceMethod((object)null, "DuplicateDocLinks", "c:\\agent\\15338\\s\\Source\\WebAccessServices\\HttpHandlers\\MetadataManagementService.cs", 197);
      try
      {
        IDocLink docLink = MetadataManagementHelper.GetDocLink(ConnectionManager.GetRepositoryHelper(this.context.Session, repoName));
        // The whole id array is passed to the handler in one call.
        docLink.DuplicateDocLinks(linkIds);
      }
      catch (Exception ex)
      {
        throw ErrorHandler.Standardize(ex);
      }
    }

    /// <summary>
    /// Edits the doc link.
    /// </summary>
    /// <param name="link">The doc link.</param>
    [WAWebMethod]
    public void EditDocLink(string repoName, WebDocLink link)
    {
      CallTracer.GetCallTracer().TraceMethod((object)null, "EditDocLink", "c:\\agent\\15338\\s\\Source\\WebAccessServices\\HttpHandlers\\MetadataManagementService.cs", 214);
      try
      {
        IDocLink docLink = MetadataManagementHelper.GetDocLink(ConnectionManager.GetRepositoryHelper(this.context.Session, repoName));
        // The link object is forwarded as received.
        docLink.EditDocLink(link);
      }
      catch (Exception ex)
      {
        throw ErrorHandler.Standardize(ex);
      }
    }
    #endregion docLinks

    #region certificates

    /// <summary>
    /// Gets all certificates.
    /// </summary>
    [WAWebMethod]
    public WebCertificateManagement[] GetAllCertificates(string repoName)
    {
      CallTracer.GetCallTracer().TraceMethod((object)null, "GetAllCertificates", "c:\\agent\\15338\\s\\Source\\WebAccessServices\\HttpHandlers\\MetadataManagementService.cs", 231);
      try
      {
        // Certificate listing goes through ICertificateManagement. GetCertificateManagements
        // returns the array sent to the client.
        ICertificateManagement certManagement = MetadataManagementHelper.GetCertificateManagement(ConnectionManager.GetRepositoryHelper(this.context.Session, repoName));
        return certManagement.GetCertificateManagements();
      }
      catch (Exception ex)
      {
        throw ErrorHandler.Standardize(ex);
      }
    }

    /// <summary>
    /// Removes the certificates.
    /// </summary>
    /// <param name="thumbprintList">The thumbprint list.</param>
    [WAWebMethod]
    public void RemoveCertificates(string repoName, string[] thumbprintList)
    {
      try
      {
        // Builds the certificate handler for this repository before removal, so a repository that
        // cannot be resolved fails here and nothing is removed.
        ICertificateManagement certManagement = MetadataManagementHelper.GetCertificateManagement(ConnectionManager.GetRepositoryHelper(this.context.Session, repoName));
        // Certificates are identified by thumbprint strings. The whole list is handed to the
        // handler in one call.
        certManagement.RemoveCertificates(thumbprintList);
      }
      catch (Exception ex)
      {
        throw ErrorHandler.Standardize(ex);
      }
    }
    #endregion certificates

    #region repository options

    /// <summary>
    /// Stores the general repository options through IRepositoryOption and returns the option
    /// object the handler gives back, so the client can refresh from the stored values.
    /// </summary>
    [WAWebMethod]
    public WebRepositoryOption SetRepositoryOptionsGeneral(string repoName, WebRepositoryOption webOption)
    {
      CallTracer.GetCallTracer().TraceMethod((object)null, "SetRepositoryOptionsGeneral", "c:\\agent\\15338\\s\\Source\\WebAccessServices\\HttpHandlers\\MetadataManagementService.cs", 263);
      try
      {
        IRepositoryOption repositoryOption = MetadataManagementHelper.GetRepositoryOption(ConnectionManager.GetRepositoryHelper(this.context.Session, repoName));
        return repositoryOption.SetRepositoryOptionsGeneral(webOption);
      }
      catch (Exception ex)
      {
        throw ErrorHandler.Standardize(ex);
      }
    }

    /// <summary>
    /// Save everyone quick searches to repository, the savedQuickSearches is formatted as "id1,id2,id3"
    /// </summary>
    [WAWebMethod]
    public string SetEveryoneQuickSearches(string repoName, string savedQuickSearches)
    {
      CallTracer.GetCallTracer().TraceMethod((object)null, "SetEveryoneQuickSearches", "c:\\agent\\15338\\s\\Source\\WebAccessServices\\HttpHandlers\\MetadataManagementService.cs", 280);
      try
      {
        // Unlike most methods, this one uses the repository's settings cache directly instead of a
        // MetadataManagementHelper handler.
        WARepository waRepository = ConnectionManager.GetRepositoryHelper(this.context.Session, repoName);
        // The user settings come from the repository's SettingsCache. The second argument is
        // passed as true.
        WAUserSettings settings = waRepository.SettingsCache.GetUserSettings(waRepository, true);
        // Writes the comma-separated id list as given. This method does not parse or check the
        // list.
        settings.QuickSearchEveryoneKeywordFlags = savedQuickSearches;
        // Returns the value read back from the property after the assignment, so any change the
        // property setter makes is what the client sees.
        return settings.QuickSearchEveryoneKeywordFlags;
      }
      catch (Exception ex)
      {
        throw ErrorHandler.Standardize(ex);
      }
    }
    #endregion repository options

    #region classification

    /// <summary>
    /// Gets all classification levels.
    /// </summary>
    [WAWebMethod]
    public WebClassificationLevel[] GetAllClassificationLevels(string repoName)
    {
      CallTracer.GetCallTracer().TraceMethod((object)null, "GetAllClassificationLevels", "c:\\agent\\15338\\s\\Source\\WebAccessServices\\HttpHandlers\\MetadataManagementService.cs", 298);
      try
      {
        // Classification-level operations use the IClassificationLevel handler for this
        // repository.
        IClassificationLevel classLevel = MetadataManagementHelper.GetClassificationLevel(ConnectionManager.GetRepositoryHelper(this.context.Session, repoName));
        return classLevel.GetAllClassificationLevels();
      }
      catch (Exception ex)
      {
        throw ErrorHandler.Standardize(ex);
      }
    }

    /// <summary>
    /// Edits the classification level.
    /// </summary>
    /// <param name="level">The class level.</param>
    [WAWebMethod]
    public void EditClassificationLevel(string repoName, WebClassificationLevel level)
    {
      CallTracer.GetCallTracer().TraceMethod((object)null, "EditClassificationLevel", "c:\\agent\\15338\\s\\Source\\WebAccessServices\\HttpHandlers\\MetadataManagementService.cs", 317);
      try
      {
        IClassificationLevel classLevel = MetadataManagementHelper.GetClassificationLevel(ConnectionManager.GetRepositoryHelper(this.context.Session, repoName));
        // The edited level is forwarded as received.
        classLevel.EditClassificationLevel(level);
      }
      catch (Exception ex)
      {
        throw ErrorHandler.Standardize(ex);
      }
    }

    /// <summary>
    /// Adds the classification level.
    /// </summary>
    /// <param name="level">The class level.</param>
    [WAWebMethod]
    public void AddClassificationLevel(string repoName, WebClassificationLevel level)
    {
      CallTracer.GetCallTracer().TraceMethod((object)null, "AddClassificationLevel", "c:\\agent\\15338\\s\\Source\\WebAccessServices\\HttpHandlers\\MetadataManagementService.cs", 334);
      try
      {
        IClassificationLevel classLevel = MetadataManagementHelper.GetClassificationLevel(ConnectionManager.GetRepositoryHelper(this.context.Session, repoName));
        // Adding a level calls the handler's CreateClassificationLevel. The web method's name and
        // the handler method's name differ here.
        classLevel.CreateClassificationLevel(level);
      }
      catch (Exception ex)
      {
        throw ErrorHandler.Standardize(ex);
      }
    }

    /// <summary>
    /// Deletes the classification levels.
    /// </summary>
    /// <param name="levels">The levels.</param>
    [WAWebMethod]
    public void DeleteClassificationLevels(string repoName, int[] levels)
    {
      CallTracer.GetCallTracer().TraceMethod((object)null, "DeleteClassificationLevels", "c:\\agent\\15338\\s\\Source\\WebAccessServices\\HttpHandlers\\MetadataManagementService.cs", 351);
      try
      {
        IClassificationLevel classLevel = MetadataManagementHelper.GetClassificationLevel(ConnectionManager.GetRepositoryHelper(this.context.Session, repoName));
        // Levels to delete are identified by integer ids, passed to the handler together in one
        // call.
        classLevel.DeleteClassificationLevels(levels);
      }
      catch (Exception ex)
      {
        throw ErrorHandler.Standardize(ex);
      }
    }

    /// <summary>
    /// Sets watermark properties for the group consisting of this user and all trustees that are not explicitly denied watermark privileges
    /// </summary>
    /// <param name="wmProperty">The watermark property.</param>
    [WAWebMethod]
    public void EditWatermarkSettings(string repoName, WebWatermark wmProperty)
    {
      CallTracer.GetCallTracer().TraceMethod((object)null, "EditWatermarkSettings", "c:\\agent\\15338\\s\\Source\\WebAccessServices\\HttpHandlers\\MetadataManagementService.cs", 368);
      try
      {
        // Watermark settings go through a separate IGroupWatermark handler, not the
        // classification-level handler.
        IGroupWatermark wmHelper = MetadataManagementHelper.GetGroupWatermark(ConnectionManager.GetRepositoryHelper(this.context.Session, repoName));
        // SetProperty receives the whole watermark object. The group it applies to is worked out
        // inside the handler, not here.
        wmHelper.SetProperty(wmProperty);
      }
      catch (Exception ex)
      {
        throw ErrorHandler.Standardize(ex);
      }
    }
    #endregion classification

    #region annotations

    /// <summary>
    /// Gets the annotation reasons
    /// </summary>
    [WAWebMethod]
    public WebAnnotationReason[] GetAllAnnotationReasons(string repoName)
    {
      CallTracer.GetCallTracer().TraceMethod((object)null, "GetAllAnnotationReasons", "c:\\agent\\15338\\s\\Source\\WebAccessServices\\HttpHandlers\\MetadataManagementService.cs", 385);
      try
      {
        // Annotation reasons use the IAnnotationReason handler.
        IAnnotationReason annoReason = MetadataManagementHelper.GetAnnotationReason(ConnectionManager.GetRepositoryHelper(this.context.Session, repoName));
        return annoReason.GetAllAnnotationReasons();
      }
      catch (Exception ex)
      {
        throw ErrorHandler.Standardize(ex);
      }
    }

    /// <summary>
    /// Edits the annotation reasons
    /// </summary>
    /// <param name="reasons">The reasons.</param>
    /// <param name="force">Force <c>true</c> to delete existing annos using this reason.</param>
    [WAWebMethod]
    public WebAnnotationReasonCommandResult[] EditAnnotationReasons(string repoName, WebAnnotationReason[] reasons, WebAnnotationReason[] oldReasons, bool force)
    {
      CallTracer.GetCallTracer().TraceMethod((object) null, "EditAnnotationReasons", "c:\\agent\\15338\\s\\Source\\WebAccessServices\\HttpHandlers\\MetadataManagementService.cs", 403);
      try
      {
        IAnnotationReason annoReason = MetadataManagementHelper.GetAnnotationReason(ConnectionManager.GetRepositoryHelper(this.context.Session, repoName));
        // Passes both the new and the previous reason arrays, plus the force flag, to
        // EditAnnotations. It returns one result array, which goes straight back to the client.
        return annoReason.EditAnnotations(reasons, oldReasons, force);
      }
      catch (Exception ex)
      {
        throw ErrorHandler.Standardize(ex);
      }
    }
    #endregion annotations

    #region templates and fields

    /// <summary>
    /// The get all templates.
    /// </summary>
    [WAWebMethod]
    public WebTemplate[] GetAllTemplates(string repoName)
    {
      CallTracer.GetCallTracer().TraceMethod((object)null, "GetAllTemplates", "c:\\agent\\15338\\s\\Source\\WebAccessServices\\HttpHandlers\\MetadataManagementService.cs", 420);
      try
      {
        // Template operations use the ITemplate handler, while field operations below use IField.
        // Several security and rights methods pick one or the other depending on which handler
        // exposes the call.
        ITemplate templateHandler = MetadataManagementHelper.GetTemplate(ConnectionManager.GetRepositoryHelper(this.context.Session, repoName));
        return templateHandler.GetAllTemplates();
      }
      catch (Exception ex)
      {
        throw ErrorHandler.Standardize(ex);
      }
    }

    /// <summary>
    /// The get template by id.
    /// </summary>
    /// <param name="id">
    /// The id.
    /// </param>
    /// <returns>
    /// The web template
    /// </returns>
    [WAWebMethod]
    public WebTemplate GetTemplateById(string repoName, int id)
    {
      CallTracer.GetCallTracer().TraceMethod((object)null, "GetTemplateById", "c:\\agent\\15338\\s\\Source\\WebAccessServices\\HttpHandlers\\MetadataManagementService.cs", 439);

      try
      {
        // context here is the same request context as this.context elsewhere, so the session
        // lookup is the same.
        ITemplate templateHandler = MetadataManagementHelper.GetTemplate(ConnectionManager.GetRepositoryHelper(context.Session, repoName));
        return templateHandler.GetTemplateById(id);
      }
      catch (Exception ex)
      {
        throw ErrorHandler.Standardize(ex);
      }
    }

    /// <summary>
    /// The get template fields.
    /// </summary>
    /// <param name="id">
    /// The id.
    /// </param>
    /// <returns>
    /// The web field
    /// </returns>
    [WAWebMethod]
    public WebField[] GetTemplateFields(string repoName, int id)
    {
      CallTracer.GetCallTracer().TraceMethod((object)null, "GetTemplateFields", "c:\\agent\\15338\\s\\Source\\WebAccessServices\\HttpHandlers\\MetadataManagementService.cs", 456);

      try
      {
        IField fieldHandler = MetadataManagementHelper.GetField(ConnectionManager.GetRepositoryHelper(context.Session, repoName));
        // Fields of a template are read through the field handler, not the template handler, keyed
        // by the template's integer id.
        return fieldHandler.GetTemplateFields(id);
      }
      catch (Exception ex)
      {
        throw ErrorHandler.Standardize(ex);
      }
    }

    /// <summary>
    /// Index one or more fields.
    /// </summary>
    /// <param name="ids">The list of field ids to index.</param>
    /// <param name="indexed">A value indicating whether to index or not index the specified fields.</param>
    [WAWebMethod]
    public void IndexFields(string repoName, string[] ids, bool indexed)
    {
      CallTracer.GetCallTracer().TraceMethod((object)null, "IndexFields", "c:\\agent\\15338\\s\\Source\\WebAccessServices\\HttpHandlers\\MetadataManagementService.cs", 475);

      try
      {
        IField field = MetadataManagementHelper.GetField(ConnectionManager.GetRepositoryHelper(context.Session, repoName));
        // One call sets the indexed state of every listed field. Passing false for indexed applies
        // the opposite setting to the same ids.
        field.IndexFields(ids, indexed);
      }
      catch (Exception ex)
      {
        throw ErrorHandler.Standardize(ex);
      }
    }

    /// <summary>
    /// Get security settings for the specified field ID.
    /// </summary>
    /// <param name="repoName">The name of the repository where the field is defined.</param>
    /// <param name="id">The unique ID of the field to obtain field security for.</param>
    [WAWebMethod]
    public WebFieldSecurity[] GetFieldSecurityById(string repoName, string id)
    {
      CallTracer.GetCallTracer().TraceMethod((object)null, "GetFieldSecurityById", "c:\\agent\\15338\\s\\Source\\WebAccessServices\\HttpHandlers\\MetadataManagementService.cs", 492);
      try
      {
        IField templateSecurityManager = MetadataManagementHelper.GetField(ConnectionManager.GetRepositoryHelper(context.Session, repoName));
        // Field security is looked up by the field's string id. The array returned holds the
        // entries the handler produces.
        return templateSecurityManager.GetFieldSecurityById(id);
      }
      catch (Exception ex)
      {
        throw ErrorHandler.Standardize(ex);
      }
    }

    /// <summary>
    /// Get security settings for the specified template ID.
    /// </summary>
    /// <param name="repoName">The name of the repository where the template is defined.</param>
    /// <param name="id">The unique ID of the template to obtain template security for.</param>
    [WAWebMethod]
    public WebTemplateSecurity[] GetTemplateSecurityById(string repoName, string id)
    {
      CallTracer.GetCallTracer().TraceMethod((object)null, "GetTemplateSecurityById", "c:\\agent\\15338\\s\\Source\\WebAccessServices\\HttpHandlers\\MetadataManagementService.cs", 509);
      try
      {
        ITemplate templateSecurityManager = MetadataManagementHelper.GetTemplate(ConnectionManager.GetRepositoryHelper(this.context.Session, repoName));
        // Template security is read through ITemplate, matching SetTemplateSecurityById below.
        return templateSecurityManager.GetTemplateSecurityById(id);
      }
      catch (Exception ex)
      {
        throw ErrorHandler.Standardize(ex);
      }
    }

    /// <summary>
    /// Set security settings for the specified template ID.
    /// </summary>
    /// <param name="repoName">The name of the repository where the template is defined.</param>
    /// <param name="id">The unique ID of the template to set template security for.</param>
    [WAWebMethod]
    public void SetTemplateSecurityById(string repoName, WebTemplateSecurity[] securities, string id)
    {
      CallTracer.GetCallTracer().TraceMethod((object)null, "SetTemplateSecurityById", "c:\\agent\\15338\\s\\Source\\WebAccessServices\\HttpHandlers\\MetadataManagementService.cs", 526);
      try
      {
        ITemplate templateSecurityManager = MetadataManagementHelper.GetTemplate(ConnectionManager.GetRepositoryHelper(this.context.Session, repoName));
        // The handler takes the security array first and the template id second, the reverse of
        // this method's parameter order.
        templateSecurityManager.SetTemplateSecurityById(securities, id);
      }
      catch (Exception ex)
      {
        throw ErrorHandler.Standardize(ex);
      }
    }

    /// <summary>
    /// Determines whether the current user has permission to change security settings of the specified template
    /// </summary>
    /// <param name="repoName">The name of the repository.</param>
    /// <param name="id">The identifier of the template to obtain permission settings for.</param>
    /// <returns>
    /// 	<c>true</c> if has change security permission the specified repo name; otherwise, <c>false</c>.
    /// </returns>
    [WAWebMethod]
    public bool HasTemplateChangeSecurityPermission(string repoName, string id)
    {
      CallTracer.GetCallTracer().TraceMethod((object)null, "HasTemplateChangeSecurityPermission", "c:\\agent\\15338\\s\\Source\\WebAccessServices\\HttpHandlers\\MetadataManagementService.cs", 543);
      try
      {
        ITemplate templateSecurityManager = MetadataManagementHelper.GetTemplate(ConnectionManager.GetRepositoryHelper(this.context.Session, repoName));
        // Checks whether the current session may change this template's security. The answer comes
        // from the template handler's HasChangeSecurityPermission.
        return templateSecurityManager.HasChangeSecurityPermission(id);
      }
      catch (Exception ex)
      {
        throw ErrorHandler.Standardize(ex);
      }
    }

    /// <summary>
    /// Determines whether the current user has permission to change security settings of the specified field
    /// </summary>
    /// <param name="repoName">The name of the repository.</param>
    /// <param name="id">The identifier of the field to obtain permission settings for.</param>
    /// <returns>
    /// 	<c>true</c> if has change security permission the specified repo name; otherwise, <c>false</c>.
    /// </returns>
    [WAWebMethod]
    public bool HasFieldChangeSecurityPermission(string repoName, string id)
    {
      CallTracer.GetCallTracer().TraceMethod((object)null, "HasFieldChangeSecurityPermission", "c:\\agent\\15338\\s\\Source\\WebAccessServices\\HttpHandlers\\MetadataManagementService.cs", 560);
      try
      {
        IField templateSecurityManager = MetadataManagementHelper.GetField(ConnectionManager.GetRepositoryHelper(this.context.Session, repoName));
        // Same check as for templates, but through the field handler, so the id here is a field
        // id.
        return templateSecurityManager.HasChangeSecurityPermission(id);
      }
      catch (Exception ex)
      {
        throw ErrorHandler.Standardize(ex);
      }
    }

    /// <summary>
    /// Gets effective rights of the specified template ID and sID
    /// </summary>
    /// <param name="repoName">The name of the repository where the trustee and template is defined.</param>
    /// <param name="id">The unique ID of template to obtain effective rights for.</param>
    /// <param name="sid">The sID of the trustee to obtain effective rights for.</param>
    [WAWebMethod]
    public TemplateEffectiveRights[] GetTemplateEffectiveRightsById(string repoName, string id, string sid)
    {
      CallTracer.GetCallTracer().TraceMethod((object)null, "GetTemplateEffectiveRightsById", "c:\\agent\\15338\\s\\Source\\WebAccessServices\\HttpHandlers\\MetadataManagementService.cs", 577);
      try
      {
        ITemplate templateSecurityManager = MetadataManagementHelper.GetTemplate(ConnectionManager.GetRepositoryHelper(this.context.Session, repoName));
        // Effective rights for one template and one trustee SID. Both strings are passed through
        // unparsed.
        return templateSecurityManager.GetTemplateEffectiveRightsById(id, sid);
      }
      catch (Exception ex)
      {
        throw ErrorHandler.Standardize(ex);
      }
    }

    /// <summary>
    /// Gets effective rights of the specified template ids
    /// </summary>
    /// <param name="repoName">The name of the repository where the trustee and template is defined.</param>
    /// <param name="ids">The unique IDs of template to obtain effective rights for.</param>
    [WAWebMethod]
    public Dictionary<string, WebTemplateRights> GetTemplateEffectiveRights(string repoName, int[] ids)
    {
      CallTracer.GetCallTracer().TraceMethod((object)null, "GetTemplateEffectiveRights", "c:\\agent\\15338\\s\\Source\\WebAccessServices\\HttpHandlers\\MetadataManagementService.cs", 594);
      try
      {
        ITemplate templateSecurityManager = MetadataManagementHelper.GetTemplate(ConnectionManager.GetRepositoryHelper(this.context.Session, repoName));
        // Takes integer template ids and returns a dictionary keyed by string, whose keys are
        // produced by the handler.
        return templateSecurityManager.GetEffectiveRights(ids);
      }
      catch (Exception ex)
      {
        throw ErrorHandler.Standardize(ex);
      }
    }

    /// <summary>
    /// Gets effective rights of the specified field ids
    /// </summary>
    /// <param name="repoName">The name of the repository where the trustee and field is defined.</param>
    /// <param name="ids">The unique IDs of fields to obtain effective rights for.</param>
    [WAWebMethod]
    public Dictionary<string, WebFieldRights> GetFieldEffectiveRights(string repoName, int[] ids)
    {
      CallTracer.GetCallTracer().TraceMethod((object)null, "GetFieldEffectiveRights", "c:\\agent\\15338\\s\\Source\\WebAccessServices\\HttpHandlers\\MetadataManagementService.cs", 611);
      try
      {
        IField fieldSecurityManager = MetadataManagementHelper.GetField(ConnectionManager.GetRepositoryHelper(this.context.Session, repoName));
        // Field rights for several integer ids, again returned as a dictionary keyed by string.
        return fieldSecurityManager.GetEffectiveRights(ids);
      }
      catch (Exception ex)
      {
        throw ErrorHandler.Standardize(ex);
      }
    }

    /// <summary>
    /// Gets effective rights of the specified field names
    /// </summary>
    /// <param name="repoName">The name of the repository where the trustee and field is defined.</param>
    /// <param name="names">The unique names of fields to obtain effective rights for.</param>
    [WAWebMethod]
    public WebFieldRights[] GetFieldEffectiveRightsByNames(string repoName, string[] names)
    {
      CallTracer.GetCallTracer().TraceMethod((object)null, "GetFieldEffectiveRightsByNames", "c:\\agent\\15338\\s\\Source\\WebAccessServices\\HttpHandlers\\MetadataManagementService.cs", 628);
      try
      {
        IField fieldSecurityManager = MetadataManagementHelper.GetField(ConnectionManager.GetRepositoryHelper(this.context.Session, repoName));
        // Overload of GetEffectiveRights that takes field names and returns an array rather than a
        // dictionary.
        return fieldSecurityManager.GetEffectiveRights(names);
      }
      catch (Exception ex)
      {
        throw ErrorHandler.Standardize(ex);
      }
    }

    /// <summary>
    /// Gets effective rights of the specified field ID and sID
    /// </summary>
    /// <param name="repoName">The name of the repository where the trustee and field is defined.</param>
    /// <param name="id">The unique ID of template field to obtain effective rights for.</param>
    /// <param name="sid">The sID of the trustee to obtain effective rights for.</param>
    [WAWebMethod]
    public WebFieldRight[] GetFieldEffectiveRightsById(string repoName, string id, string sid)
    {
      CallTracer.GetCallTracer().TraceMethod((object)null, "GetFieldEffectiveRightsById", "c:\\agent\\15338\\s\\Source\\WebAccessServices\\HttpHandlers\\MetadataManagementService.cs", 645);
      try
      {
        // Rights for one template field and trustee are fetched through the template handler, even
        // though the subject is a field.
        ITemplate field = MetadataManagementHelper.GetTemplate(ConnectionManager.GetRepositoryHelper(this.context.Session, repoName));
        return field.GetFieldEffectiveRightsById(id, sid);
      }
      catch (Exception ex)
      {
        throw ErrorHandler.Standardize(ex);
      }
    }

    /// <summary>
    /// Gets the single field effective rights.
    /// </summary>
    /// <param name="repoName">The name of the repository where the trustee and field is defined.</param>
    /// <param name="id">The unique ID of template field to obtain effective rights for.</param>
    /// <param name="sid">The sID of the trustee to obtain effective rights for.</param>
    [WAWebMethod]
    public SingleFieldEffectiveRights[] GetSingleFieldEffectiveRightsById(string repoName, string id, string sid)
    {
      CallTracer.GetCallTracer().TraceMethod((object)null, "GetSingleFieldEffectiveRightsById", "c:\\agent\\15338\\s\\Source\\WebAccessServices\\HttpHandlers\\MetadataManagementService.cs", 662);
      try
      {
        IField field = MetadataManagementHelper.GetField(ConnectionManager.GetRepositoryHelper(this.context.Session, repoName));
        // Single-field rights use the field handler, unlike GetFieldEffectiveRightsById above,
        // which goes through the template handler.
        return field.GetSingleFieldEffectiveRightsById(id, sid);
      }
      catch (Exception ex)
      {
        throw ErrorHandler.Standardize(ex);
      }
    }

    /// <summary>
    /// Loads why template has rights(template effective rights dialog).
    /// </summary>
    /// <param name="sid">The sid.</param>
    /// <param name="templateID">The template ID.</param>
    /// <param name="index">The index.</param>
    [WAWebMethod]
    public TemplateGrantedExplain[] LoadWhyGrantedTemplateRights(string repoName, string sid, string templateID, string index)
    {
      CallTracer.GetCallTracer().TraceMethod((object)null, "LoadWhyGrantedTemplateRights", "c:\\agent\\15338\\s\\Source\\WebAccessServices\\HttpHandlers\\MetadataManagementService.cs", 679);
      try
      {
        ITemplate templateHandler = MetadataManagementHelper.GetTemplate(ConnectionManager.GetRepositoryHelper(this.context.Session, repoName));
        // index arrives as a string and is converted with int.Parse before the call. For example,
        // "2" becomes 2. A null string throws ArgumentNullException, non-numeric text throws
        // FormatException, and a value outside the int range throws OverflowException. Each is
        // caught below and standardized.
        return templateHandler.LoadWhyGrantedTemplateRights(sid, templateID, int.Parse(index));
      }
      catch (Exception ex)
      {
        throw ErrorHandler.Standardize(ex);
      }
    }

    /// <summary>
    /// Loads why single field has rights(effective rights dialog).
    /// </summary>
    /// <param name="repoName">The name of the repository where the trustee and field is defined.</param>
    /// <param name="sid">The sID of the trustee to obtain rights explain for.</param>
    /// <param name="fieldID">The unique ID of template field to obtain rights explains for.</param>
    /// <param name="index">The index of the granted explain to retrieve.</param>
    [WAWebMethod]
    public FieldGrantedExplain[] LoadWhyGrantedSingleFieldRights(string repoName, string sid, string fieldID, int index)
    {
      CallTracer.GetCallTracer().TraceMethod((object)null, "LoadWhyGrantedSingleFieldRights", "c:\\agent\\15338\\s\\Source\\WebAccessServices\\HttpHandlers\\MetadataManagementService.cs", 696);
      try
      {
        IField fieldHandler = MetadataManagementHelper.GetField(ConnectionManager.GetRepositoryHelper(this.context.Session, repoName));
        // Here index is already an int from the request, so no parsing step is needed, unlike the
        // template version above.
        return fieldHandler.LoadWhyGrantedSingleFieldRights(sid, fieldID, index);
      }
      catch (Exception ex)
      {
        throw ErrorHandler.Standardize(ex);
      }
    }

    /// <summary>
    /// Loads why field has rights(effective rights dialog).
    /// </summary>
    /// <param name="repoName">The name of the repository where the trustee and field is defined.</param>
    [WAWebMethod]
    public FieldGrantedExplain[] LoadWhyGrantedFieldRights(string repoName, string sid, string fieldID)
    {
      CallTracer.GetCallTracer().TraceMethod((object)null, "LoadWhyGrantedFieldRights", "c:\\agent\\15338\\s\\Source\\WebAccessServices\\HttpHandlers\\MetadataManagementService.cs", 714);
      try
      {
        IField fieldHandler = MetadataManagementHelper.GetField(ConnectionManager.GetRepositoryHelper(this.context.Session, repoName));
        // Returns the explanations for one field and trustee without an index, leaving selection
        // to the handler.
        return fieldHandler.LoadWhyGrantedFieldRights(sid, fieldID);
      }
      catch (Exception ex)
      {
        throw ErrorHandler.Standardize(ex);
      }
    }

    /// <summary>
    /// Set securities for one or multiple fields.
    /// </summary>
    [WAWebMethod]
    public void SetFieldSecurity(string repoName, WebFieldSecurity[] fieldSecurities)
    {
      CallTracer.GetCallTracer().TraceMethod((object)null, "SetFieldSecurity", "c:\\agent\\15338\\s\\Source\\WebAccessServices\\HttpHandlers\\MetadataManagementService.cs", 731);
      try
      {
        IField fieldSecurityManager = MetadataManagementHelper.GetField(ConnectionManager.GetRepositoryHelper(this.context.Session, repoName));
        // All field security entries in the array are applied by one handler call.
        fieldSecurityManager.SetFieldSecurity(fieldSecurities);
      }
      catch (Exception ex)
      {
        throw ErrorHandler.Standardize(ex);
      }
    }

    /// <summary>
    /// Create a field report
    /// </summary>
    [WAWebMethod]
    public string CreateFieldReport(string repoName, int[] fieldIds)
    {
      CallTracer.GetCallTracer().TraceMethod((object)null, "CreateFieldReport", "c:\\agent\\15338\\s\\Source\\WebAccessServices\\HttpHandlers\\MetadataManagementService.cs", 748);
      try
      {
        // In cloud mode the current claims must allow creating an analytics report. If they do
        // not, the method returns null rather than throwing, so the client sees no report and no
        // error. On-premise the claims are not consulted.
        if (OperationMode.Mode == Obnevio.WebAccess.Common.Util.Mode.Cloud && !Web.Util.Cloud.ClaimsReader.GetCurrentClaims().CanCreateAnalyticsReport(null))
        {
          return null;
        }
        // The repository is resolved only after the cloud check passes, so a denied cloud request
        // never touches the session's repository.
        WARepository waRepository = ConnectionManager.GetRepositoryHelper(this.context.Session, repoName);
        // Collects the FieldInfo objects that load successfully. Ids that fail or return null are
        // left out.
        List<FieldInfo> fields = new List<FieldInfo>();
        // A null fieldIds array would make this foreach throw, which the outer catch standardizes.
        // An empty array builds a report draft with no fields.
        foreach (int id in fieldIds)
        {
          // Each id is loaded in its own try, so one bad id does not stop the report. For example,
          // ids [3, 7, 9] where id 7 throws give a report with fields 3 and 9.
          try
          {
            // Fields come from the repository's FieldCache. EditTemplate clears this cache for the
            // edited template, so later reports read fresh definitions.
            FieldInfo fieldInfo = waRepository.FieldCache.RetrieveTemplateField(waRepository, id);
            // A null result, for example an unknown id, is skipped silently rather than logged.
            if (fieldInfo != null)
            {
              fields.Add(fieldInfo);
            }
          }
          catch (Exception ex)
          {
            // Per-field failures are logged as informational and then skipped, so they never reach
            // the client as errors.
            Logger.LogInformationalException(ex);
          }
        }
        // Passes the repository name, its session and the collected fields to
        // CreateMetadataReportDraft, and returns the string it produces unchanged.
        return MetadataManagementHelper.CreateMetadataReportDraft(waRepository.Name, waRepository.Session, fields);
      }
      catch (Exception ex)
      {
        throw ErrorHandler.Standardize(ex);
      }
    }

    /// <summary>
    /// checks if the current user has manage database privilege
    /// </summary>
    [WAWebMethod]
    public bool HasPrivilege(string repoName, string sid)
    {
      CallTracer.GetCallTracer().TraceMethod((object)null, "HasPrivilege", "c:\\agent\\15338\\s\\Source\\WebAccessServices\\HttpHandlers\\MetadataManagementService.cs", 789);

      try
      {
        IField field = MetadataManagementHelper.GetField(ConnectionManager.GetRepositoryHelper(this.context.Session, repoName));
        // The check is made for the SID passed in, through the field handler's HasPrivilege, and
        // the result goes back to the client as a boolean.
        return field.HasPrivilege(sid);
      }
      catch (Exception ex)
      {
        throw ErrorHandler.Standardize(ex);
      }
    }

    /// <summary>
    /// Gets Associated data for templates
    /// </summary>
    [WAWebMethod]
    public WebTemplateAssociateField[] GetAssociatedDataForTemplates(string repoName, string[] templIds)
    {
      CallTracer.GetCallTracer().TraceMethod((object)null, "GetAssociatedDataForTemplates", "c:\\agent\\15338\\s\\Source\\WebAccessServices\\HttpHandlers\\MetadataManagementService.cs", 806);
      try
      {
        ITemplate templateHandler = MetadataManagementHelper.GetTemplate(ConnectionManager.GetRepositoryHelper(this.context.Session, repoName));
        // Returns associated data for all given template ids in one array, in whatever order the
        // handler gives.
        return templateHandler.GetAssociatedDataForTemplates(templIds);
      }
      catch (Exception ex)
      {
        throw ErrorHandler.Standardize(ex);
      }
    }

    /// <summary>
    /// Deletes templates and fields
    /// </summary>
    [WAWebMethod]
    public void DeleteTemplates(string repoName, string[] templIds, string[] fieldIds)
    {
      CallTracer.GetCallTracer().TraceMethod((object)null, "DeleteTemplates", "c:\\agent\\15338\\s\\Source\\WebAccessServices\\HttpHandlers\\MetadataManagementService.cs", 824);
      try
      {
        ITemplate templateHandler = MetadataManagementHelper.GetTemplate(ConnectionManager.GetRepositoryHelper(this.context.Session, repoName));
        // Template ids and field ids are deleted together in one handler call, so a single request
        // can remove templates and fields at once.
        templateHandler.DeleteTemplates(templIds, fieldIds);
      }
      catch (Exception ex)
      {
        throw ErrorHandler.Standardize(ex);
      }
    }

    /// <summary>
    /// Creates a template without creating the template fields.
    /// Should use EditTemplate instead to create template with fields
    /// </summary>
    [WAWebMethod]
    public void CreateTemplate(string repoName, WebTemplate template)
    {
      CallTracer.GetCallTracer().TraceMethod((object)null, "CreateTemplate", "c:\\agent\\15338\\s\\Source\\WebAccessServices\\HttpHandlers\\MetadataManagementService.cs", 841);
      try
      {
        ITemplate templateHandler = MetadataManagementHelper.GetTemplate(ConnectionManager.GetRepositoryHelper(this.context.Session, repoName));
        // Only the template itself is created here. EditTemplate below is the path that also takes
        // field definitions and form-logic rules.
        templateHandler.CreateTemplate(template);
      }
      catch (Exception ex)
      {
        throw ErrorHandler.Standardize(ex);
      }
    }

    /// <summary>
    /// edit templates' custom properties.
    /// </summary>
    [WAWebMethod]
    public void EditTemplateCustomProperties(string repoName, WebTemplate template)
    {
      CallTracer.GetCallTracer().TraceMethod((object)null, "EditTemplateCustomProperties", "c:\\agent\\15338\\s\\Source\\WebAccessServices\\HttpHandlers\\MetadataManagementService.cs", 858);

      try
      {
        ITemplate templateHandler = MetadataManagementHelper.GetTemplate(ConnectionManager.GetRepositoryHelper(this.context.Session, repoName));
        // Only the custom properties of the template object are edited, through their own handler
        // method.
        templateHandler.EditTemplateCustomProperties(template);
      }
      catch (Exception ex)
      {
        throw ErrorHandler.Standardize(ex);
      }
    }

    /// <summary>
    /// edit templates
    /// </summary>
    [WAWebMethod]
    public WebField[] EditTemplate(string repoName, WebTemplate template, WebFormLogicRule[] rules)
    {
      CallTracer.GetCallTracer().TraceMethod((object)null, "EditTemplate", "c:\\agent\\15338\\s\\Source\\WebAccessServices\\HttpHandlers\\MetadataManagementService.cs", 875);
      try
      {
        // The repository is kept in a variable because it is needed twice: for the handler and
        // again to clear the field cache after the edit.
        WARepository waRepository = ConnectionManager.GetRepositoryHelper(this.context.Session, repoName);
        ITemplate templateHandler = MetadataManagementHelper.GetTemplate(waRepository);
        // Applies the template together with its form-logic rules and keeps the returned fields.
        // These are returned to the client after the cache step below.
        var fields = templateHandler.EditTemplate(template, rules);
        // Starts at 0 so that a template ID that fails to parse fails the positive check below.
        int templateId = 0;
        // The cache is cleared only for an ID that parses as a positive integer. For example, "42"
        // clears template 42, while "0", "-1", "" or a non-numeric ID skip the clear. TryParse
        // does not throw on bad input, so a bad ID never fails the request here.
        if (Int32.TryParse(template.ID, out templateId) && templateId > 0)
        {
          // Runs after the edit has succeeded. If EditTemplate throws, control jumps to the catch
          // and the cache is left untouched. This keeps cached field definitions for the template,
          // such as those CreateFieldReport reads, from going stale.
          waRepository.FieldCache.ClearTemplate(waRepository, templateId);
        }
        return fields;
      }
      catch (Exception ex)
      {
        throw ErrorHandler.Standardize(ex);
      }
    }

    /// <summary>
    /// Reads the form-logic rules of a template through the dynamic-field handler and returns only
    /// the Rules array from the result.
    /// </summary>
    [WAWebMethod]
    public WebFormLogicRule[] GetTemplateFormLogicRules(string repoName, int templateId)
    {
      CallTracer.GetCallTracer().TraceMethod((object)null, "GetTemplateFormLogicRules", "c:\\agent\\15338\\s\\Source\\WebAccessServices\\HttpHandlers\\MetadataManagementService.cs", 899);

      try
      {
        IDynamicField dynField = MetadataManagementHelper.GetDynamicField(ConnectionManager.GetRepositoryHelper(this.context.Session, repoName));
        // GetAllFormLogicRules returns a wrapper object. Only its Rules property is sent back.
        return dynField.GetAllFormLogicRules(templateId).Rules;
      }
      catch (Exception ex)
      {
        throw ErrorHandler.Standardize(ex);
      }
    }

    /// <summary>
    /// Replaces a template's form-logic rules through the dynamic-field handler. The rules array is
    /// passed as received.
    /// </summary>
    [WAWebMethod]
    public void UpdateTemplateFormLogicRules(string repoName, int templateId, WebFormLogicRule[] rules)
    {
      CallTracer.GetCallTracer().TraceMethod((object)null, "UpdateTemplateFormLogicRules", "c:\\agent\\15338\\s\\Source\\WebAccessServices\\HttpHandlers\\MetadataManagementService.cs", 918);

      try
      {
        IDynamicField dynField = MetadataManagementHelper.GetDynamicField(ConnectionManager.GetRepositoryHelper(this.context.Session, repoName));
        // Rules are identified by the integer template id they belong to.
        dynField.EditFormLogicRules(templateId, rules);
      }
      catch (Exception ex)
      {
        throw ErrorHandler.Standardize(ex);
      }
    }

    /// <summary>
    /// Duplicate templates
    /// </summary>
    [WAWebMethod]
    public void DuplicateTemplates(string repoName, int[] templIds)
    {
      CallTracer.GetCallTracer().TraceMethod((object)null, "DuplicateTemplates", "c:\\agent\\15338\\s\\Source\\WebAccessServices\\HttpHandlers\\MetadataManagementService.cs", 935);

      try
      {
        ITemplate templateHandler = MetadataManagementHelper.GetTemplate(ConnectionManager.GetRepositoryHelper(this.context.Session, repoName));
        // All listed templates are duplicated in one handler call.
        templateHandler.DuplicateTemplates(templIds);
      }
      catch (Exception ex)
      {
        throw ErrorHandler.Standardize(ex);
      }
    }

    /// <summary>
    /// Duplicate template fields
    /// </summary>
    [WAWebMethod]
    public void DuplicateFields(string repoName, int[] fieldIds)
    {
      CallTracer.GetCallTracer().TraceMethod((object)null, "DuplicateFields", "c:\\agent\\15338\\s\\Source\\WebAccessServices\\HttpHandlers\\MetadataManagementService.cs", 952);

      try
      {
        IField fieldHandler = MetadataManagementHelper.GetField(ConnectionManager.GetRepositoryHelper(this.context.Session, repoName));
        // Field duplication takes integer ids, while DeleteFields below takes strings.
        fieldHandler.DuplicateFields(fieldIds);
      }
      catch (Exception ex)
      {
        throw ErrorHandler.Standardize(ex);
      }
    }

    /// <summary>
    /// Get all template fields
    /// </summary>
    [WAWebMethod]
    public WebField[] GetAllFields(string repoName, bool loadFullInfo)
    {
      CallTracer.GetCallTracer().TraceMethod((object)null, "GetAllFields", "c:\\agent\\15338\\s\\Source\\WebAccessServices\\HttpHandlers\\MetadataManagementService.cs", 969);

      try
      {
        IField fieldHandler = MetadataManagementHelper.GetField(ConnectionManager.GetRepositoryHelper(this.context.Session, repoName));
        // loadFullInfo is passed straight to the handler, which decides how much detail each
        // WebField carries.
        return fieldHandler.GetAllFields(loadFullInfo);
      }
      catch (Exception ex)
      {
        throw ErrorHandler.Standardize(ex);
      }
    }

    /// <summary>
    /// Get template fields by ID
    /// </summary>
    [WAWebMethod]
    public WebField[] GetFieldsById(string repoName, int[] fieldIds)
    {
      CallTracer.GetCallTracer().TraceMethod((object)null, "GetFieldsById", "c:\\agent\\15338\\s\\Source\\WebAccessServices\\HttpHandlers\\MetadataManagementService.cs", 986);

      try
      {
        IField fieldHandler = MetadataManagementHelper.GetField(ConnectionManager.GetRepositoryHelper(this.context.Session, repoName));
        // The second argument is fixed at true, so this endpoint always asks the handler for the
        // same level of detail. The client cannot change it.
        return fieldHandler.GetFieldsById(fieldIds, true);
      }
      catch (Exception ex)
      {
        throw ErrorHandler.Standardize(ex);
      }
    }

    /// <summary>
    /// Deletes template fields by ids
    /// </summary>
    [WAWebMethod]
    public void DeleteFields(string repoName, string[] ids)
    {
      CallTracer.GetCallTracer().TraceMethod((object)null, "DeleteFields", "c:\\agent\\15338\\s\\Source\\WebAccessServices\\HttpHandlers\\MetadataManagementService.cs", 1003);

      try
      {
        IField fieldHandler = MetadataManagementHelper.GetField(ConnectionManager.GetRepositoryHelper(this.context.Session, repoName));
        // String field ids are passed to the handler in one call.
        fieldHandler.DeleteFields(ids);
      }
      catch (Exception ex)
      {
        throw ErrorHandler.Standardize(ex);
      }
    }

    /// <summary>
    /// Get field format example
    /// </summary>
    [WAWebMethod]
    public string GetFormatExample(string repoName, WebFieldType type, string sample, WebFieldFormat format, string customValue, string currency)
    {
      // Builds the field handler and asks it for a sample of the given value formatted with the
      // chosen format, custom format text and currency. The preview string is returned as
      // produced.
      IField fieldHandler = MetadataManagementHelper.GetField(ConnectionManager.GetRepositoryHelper(this.context.Session, repoName));
      return fieldHandler.GetFormatExample(type, sample, format, customValue, currency);
    }

    /// <summary>
    /// Gets the field by the name specified by name.
    /// </summary>
    /// <param name="name">The field name</param>
    [WAWebMethod]
    public WebField GetFieldByName(string repoName, string name)
    {
      CallTracer.GetCallTracer().TraceMethod((object)null, "GetFieldByName", "c:\\agent\\15338\\s\\Source\\WebAccessServices\\HttpHandlers\\MetadataManagementService.cs", 1029);
      try
      {
        IField field = MetadataManagementHelper.GetField(ConnectionManager.GetRepositoryHelper(this.context.Session, repoName));
        // Looks up one field by name and returns the handler's WebField.
        return field.GetFieldByName(name);
      }
      catch (Exception ex)
      {
        throw ErrorHandler.Standardize(ex);
      }
    }

    /// <summary>
    /// Returns a list of template that is defined with the specified field.
    /// </summary>
    /// <param name="id">Field ID.</param>
    [WAWebMethod]
    public AssignedTemplate[] GetAssignedTemplates(string repoName, string id)
    {
      CallTracer.GetCallTracer().TraceMethod((object)null, "GetAssignedTemplates", "c:\\agent\\15338\\s\\Source\\WebAccessServices\\HttpHandlers\\MetadataManagementService.cs", 1046);
      try
      {
        IField fieldSecurityManager = MetadataManagementHelper.GetField(ConnectionManager.GetRepositoryHelper(this.context.Session, repoName));
        // The handler's result is converted with ToArray so the response carries a plain array.
        return fieldSecurityManager.GetAssignedTemplates(id).ToArray();
      }
      catch (Exception ex)
      {
        throw ErrorHandler.Standardize(ex);
      }
    }

    /// <summary>
    /// Gets AssignedTemplates for multiple fields
    /// </summary>
    [WAWebMethod]
    public AssignedTemplate[] GetAssignedTemplatesForMultipleFields(string repoName, string[] ids)
    {
      CallTracer.GetCallTracer().TraceMethod((object)null, "GetAssignedTemplatesForMultipleFields", "c:\\agent\\15338\\s\\Source\\WebAccessServices\\HttpHandlers\\MetadataManagementService.cs", 1063);
      try
      {
        IField fieldSecurityManager = MetadataManagementHelper.GetField(ConnectionManager.GetRepositoryHelper(this.context.Session, repoName));
        // The multi-field variant returns an array already, so no conversion is needed.
        return fieldSecurityManager.GetAssignedTemplatesForMultipleFields(ids);
      }
      catch (Exception ex)
      {
        throw ErrorHandler.Standardize(ex);
      }
    }

    /// <summary>
    /// Creates the field
    /// </summary>
    /// <param name="field">the field</param>
    [WAWebMethod]
    public WebField CreateField(string repoName, WebField field)
    {
      CallTracer.GetCallTracer().TraceMethod((object)null, "CreateField", "c:\\agent\\15338\\s\\Source\\WebAccessServices\\HttpHandlers\\MetadataManagementService.cs", 1079);
      try
      {
        IField fieldHandler = MetadataManagementHelper.GetField(ConnectionManager.GetRepositoryHelper(this.context.Session, repoName));
        // Returns the WebField the handler produces after creation, which may differ from what was
        // sent.
        return fieldHandler.CreateField(field);
      }
      catch (Exception ex)
      {
        throw ErrorHandler.Standardize(ex);
      }
    }

    /// <summary>
    /// Edits the field
    /// </summary>
    /// <param name="field">the field</param>
    [WAWebMethod]
    public WebField EditField(string repoName, WebField field, bool skipProperty)
    {
      CallTracer.GetCallTracer().TraceMethod((object)null, "EditField", "c:\\agent\\15338\\s\\Source\\WebAccessServices\\HttpHandlers\\MetadataManagementService.cs", 1095);
      try
      {
        IField fieldHandler = MetadataManagementHelper.GetField(ConnectionManager.GetRepositoryHelper(this.context.Session, repoName));
        // skipProperty is forwarded to the handler with the field. Its effect is decided there.
        return fieldHandler.EditField(field, skipProperty);
      }
      catch (Exception ex)
      {
        throw ErrorHandler.Standardize(ex);
      }
    }

    /// <summary>
    /// Merges the field
    /// </summary>
    [WAWebMethod]
    public string MergeFields(string repoName, WebFieldMergedField mergedField)
    {
      CallTracer.GetCallTracer().TraceMethod((object)null, "MergeFields", "c:\\agent\\15338\\s\\Source\\WebAccessServices\\HttpHandlers\\MetadataManagementService.cs", 1112);
      try
      {
        IField fieldHandler = MetadataManagementHelper.GetField(ConnectionManager.GetRepositoryHelper(this.context.Session, repoName));
        // Returns the string produced by MergeFields for the merged field definition.
        return fieldHandler.MergeFields(mergedField);
      }
      catch (Exception ex)
      {
        throw ErrorHandler.Standardize(ex);
      }
    }

    #endregion templates and fields

    #region connections

    /// <summary>
    /// Gets the current connections.
    /// </summary>
    [WAWebMethod]
    public WebConnection[] GetRepositoryConnections(string repoName)
    {
      CallTracer.GetCallTracer().TraceMethod((object)null, "GetRepositoryConnections", "c:\\agent\\15338\\s\\Source\\WebAccessServices\\HttpHandlers\\MetadataManagementService.cs", 1131);
      try
      {
        // The session handler type is written out in full with its namespace. It is the same kind
        // of handler the dashboard uses for session counts.
        Obnevio.WebAccess.Common.Management.ISession sessionHandler = MetadataManagementHelper.GetSession(ConnectionManager.GetRepositoryHelper(this.context.Session, repoName));
        // Returns the current repository connections as the handler lists them.
        return sessionHandler.GetCurrentConnections();
      }
      catch (Exception ex)
      {
        throw ErrorHandler.Standardize(ex);
      }
    }

    /// <summary>
    /// Terminates the repository connection.
    /// </summary>
    /// <param name="sessionIds">The session ids.</param>
    [WAWebMethod]
    public void TerminateRepositoryConnection(string repoName, int[] sessionIds)
    {
      CallTracer.GetCallTracer().TraceMethod((object)null, "TerminateRepositoryConnection", "c:\\agent\\15338\\s\\Source\\WebAccessServices\\HttpHandlers\\MetadataManagementService.cs", 1148);
      try
      {
        Obnevio.WebAccess.Common.Management.ISession sessionHandler = MetadataManagementHelper.GetSession(ConnectionManager.GetRepositoryHelper(this.context.Session, repoName));
        // Connections are identified by integer session ids. All of them are terminated in one
        // handler call.
        sessionHandler.TerminateConnection(sessionIds);
      }
      catch (Exception ex)
      {
        throw ErrorHandler.Standardize(ex);
      }
    }

    #endregion connections

    /// <summary>
    /// Ensures that Secure Share is enabled; throws otherwise
    /// </summary>
    public static void RequireShareEnabled()
    {
      // Public and static so other handlers can call it without an instance. It first checks the
      // global secure-share setting in configuration.
      WAConfiguration configuration = WAConfigHelper.GetConfiguration();
      // When secure share is turned off in configuration, the method throws immediately and the
      // cloud checks below never run, so no claims are read.
      if (!configuration.FileShareSettings.Enabled)
      {
        // This message is a fixed English string, while the missing-claims case below uses
        // StringTable.
        throw new Exception("Secure Share is not enabled");
      }
      // In cloud mode, the global setting must be on and the caller's account must also have the
      // feature enabled. Both are needed.
      if (OperationMode.Mode == Obnevio.WebAccess.Common.Util.Mode.Cloud)
      {
        // The account id comes from the current request's claims.
        string accountId = ClaimsReader.GetCurrentClaims().AccountId;
        // Null and empty account ids are both treated as missing claims.
        if (string.IsNullOrEmpty(accountId))
        {
          throw new Exception(StringTable.GetString("SERVICE_UNAVAILABLE_NO_CLAIMS"));
        }
        // Feature flags are looked up per account. So two cloud accounts on the same deployment
        // can differ: one with EnableFileShare true passes, the other throws.
        IFeatureFlags featureFlags = FeatureFlagsManager.GetFeatureFlags(accountId);
        if (!featureFlags.EnableFileShare)
        {
          throw new Exception("Secure Share is not enabled");
        }
      }
    }

    /// <summary>
    /// Ensures that the user can administer this repository; throws otherwise
    /// </summary>
    /// <param name="repo"></param>
    private void RequireAdministrativeAccess(WARepository repo)
    {
      // Administrative access needs all three: management-page access, ManageAccounts and
      // ManageDatabase. && stops at the first false, so if ManagementPageAccess is false, neither
      // privilege is queried.
      bool isAdmin = 
        repo.ManagementPageAccess 
        && repo.HasPrivilege(RepoPrivileges.ManageAccounts) 
        && repo.HasPrivilege(RepoPrivileges.ManageDatabase);
      if (!isAdmin)
      {
        // The denial message comes from StringTable. This exception is thrown inside the calling
        // method's try block, so it is standardized like any other error.
        throw new Exception(StringTable.GetString("ACCESS_DENIED"));
      }
    }

    /// <summary>
    /// Ensures that the user can manage this repository's fileshare; throws otherwise
    /// </summary>
    /// <param name="repo"></param>
    private void RequireAdministrativeFileShareAccess(WARepository repo)
    {
      // The file-share variant is looser than RequireAdministrativeAccess: it needs
      // management-page access and ManageDatabase, but not ManageAccounts.
      bool isAdmin =
        repo.ManagementPageAccess
        && repo.HasPrivilege(RepoPrivileges.ManageDatabase);
      if (!isAdmin)
      {
        throw new Exception(StringTable.GetString("ACCESS_DENIED"));
      }
    }

    #region fileShare

    /// <summary>
    /// Returns all file shares linked to this repo.
    /// </summary>
    [WAWebMethod]
    public FileShareInfo[] GetShareListing(string repoName)
    {
      // The share-enabled check runs before tracing and outside the try block. Its exception
      // therefore reaches the caller without going through ErrorHandler.Standardize, unlike the
      // privilege check below.
      RequireShareEnabled();
      CallTracer.GetCallTracer().TraceMethod((object)null, "GetShareListing", "c:\\agent\\15338\\s\\Source\\WebAccessServices\\HttpHandlers\\MetadataManagementService.cs", 1203);
      try
      {
        WARepository repo = ConnectionManager.GetRepositoryHelper(this.context.Session, repoName);
        // The privilege check comes before the file-share client is created, so a user without
        // access never reaches the share service.
        RequireAdministrativeFileShareAccess(repo);
        IFileShareClient fileShareClient = MetadataManagementHelper.GetFileShareClient(repo);
        // Returns every share the client reports for this repository.
        return fileShareClient.GetShareListing();
      }
      catch (Exception ex)
      {
        throw ErrorHandler.Standardize(ex);
      }
    }

    /// <summary>
    /// Revokes the specified shares.
    /// </summary>
    [WAWebMethod]
    public void RevokeShares(string repoName, ShareRecipient[] recipients)
    {
      // Same order as GetShareListing: share enabled, then trace, then repository, then
      // privileges.
      RequireShareEnabled();
      CallTracer.GetCallTracer().TraceMethod((object)null, "RevokeShares", "c:\\agent\\15338\\s\\Source\\WebAccessServices\\HttpHandlers\\MetadataManagementService.cs", 1224);
      try
      {
        WARepository repo = ConnectionManager.GetRepositoryHelper(this.context.Session, repoName);
        // Revoking needs the same privileges as listing.
        RequireAdministrativeFileShareAccess(repo);
        IFileShareClient fileShareClient = MetadataManagementHelper.GetFileShareClient(repo);
        // All recipients are revoked in one client call.
        fileShareClient.RevokeShares(recipients);
      }
      catch (Exception ex)
      {
        throw ErrorHandler.Standardize(ex);
      }
    }
    #endregion fileShare

    #region document in use

    /// <summary>
    /// Gets the locked document listing.
    /// </summary>
    [WAWebMethod]
    public LockedDoc[] GetDocumentInUseListing(string repoName)
    {
      CallTracer.GetCallTracer().TraceMethod((object)null, "GetDocumentInUseListing", "c:\\agent\\15338\\s\\Source\\WebAccessServices\\HttpHandlers\\MetadataManagementService.cs", 1243);
      try
      {
        IDocInUse docInUseHandler = MetadataManagementHelper.GetDocInUse(ConnectionManager.GetRepositoryHelper(this.context.Session, repoName));
        // Lists locked documents through the document-in-use handler, the same handler the
        // dashboard uses for its counts.
        return docInUseHandler.GetLockedDocListing();
      }
      catch (Exception ex)
      {
        throw ErrorHandler.Standardize(ex);
      }
    }

    /// <summary>
    /// Release locks
    /// </summary>
    /// <param name="entryIDs">the entry IDs</param>
    [WAWebMethod]
    public void ReleaseLocks(string repoName, int[] entryIDs)
    {
      CallTracer.GetCallTracer().TraceMethod((object)null, "ReleaseLocks", "c:\\agent\\15338\\s\\Source\\WebAccessServices\\HttpHandlers\\MetadataManagementService.cs", 1260);
      try
      {
        IDocInUse docInUseHandler = MetadataManagementHelper.GetDocInUse(ConnectionManager.GetRepositoryHelper(this.context.Session, repoName));
        // Locks are released by integer entry id, all in one call.
        docInUseHandler.ReleaseLocks(entryIDs);
      }
      catch (Exception ex)
      {
        throw ErrorHandler.Standardize(ex);
      }
    }

    /// <summary>
    /// Undo checkout
    /// </summary>
    /// <param name="entryIDs">The entry IDs.</param>
    [WAWebMethod]
    public void UndoCheckout(string repoName, int[] entryIDs)
    {
      CallTracer.GetCallTracer().TraceMethod((object)null, "UndoCheckout", "c:\\agent\\15338\\s\\Source\\WebAccessServices\\HttpHandlers\\MetadataManagementService.cs", 1277);
      try
      {
        IDocInUse docInUseHandler = MetadataManagementHelper.GetDocInUse(ConnectionManager.GetRepositoryHelper(this.context.Session, repoName));
        // Checkouts are undone by entry id. This uses the same handler as ReleaseLocks but a
        // different operation.
        docInUseHandler.UndoCheckout(entryIDs);
      }
      catch (Exception ex)
      {
        throw ErrorHandler.Standardize(ex);
      }
    }

    #endregion document in use

    #region action in progress

    /// <summary>
    /// Gets the long operations.
    /// </summary>
    [WAWebMethod]
    public WebLongOperation[] GetLongOperations(string repoName)
    {
      CallTracer.GetCallTracer().TraceMethod((object)null, "GetLongOperations", "c:\\agent\\15338\\s\\Source\\WebAccessServices\\HttpHandlers\\MetadataManagementService.cs", 1294);
      try
      {
        ILongOperation longOperation = MetadataManagementHelper.GetLongOperation(ConnectionManager.GetRepositoryHelper(this.context.Session, repoName));
        // Lists the long-running operations the handler reports for this repository.
        return longOperation.GetLongOperations();
      }
      catch (Exception ex)
      {
        throw ErrorHandler.Standardize(ex);
      }
    }

    /// <summary>
    /// Cancels the specified long operation tasks.
    /// </summary>
    /// <param name="ids">The opStatusIds.</param>
    [WAWebMethod]
    public void CancelLongOperations(string repoName, string[] ids)
    {
      CallTracer.GetCallTracer().TraceMethod((object)null, "CancelLongOperations", "c:\\agent\\15338\\s\\Source\\WebAccessServices\\HttpHandlers\\MetadataManagementService.cs", 1311);
      try
      {
        ILongOperation longOperation = MetadataManagementHelper.GetLongOperation(ConnectionManager.GetRepositoryHelper(this.context.Session, repoName));
        // Operation ids are strings here. All listed operations are cancelled in one handler call.
        longOperation.Cancel(ids);
      }
      catch (Exception ex)
      {
        throw ErrorHandler.Standardize(ex);
      }
    }

    #endregion action in progress

    #region management/RecordsManagement/cycle

    /// <summary>
    /// Gets the review cycles.
    /// </summary>
    [WAWebMethod]
    public WebCycle[] GetReviewCycles(string repoName)
    {
      CallTracer.GetCallTracer().TraceMethod((object)null, "GetReviewCycles", "c:\\agent\\15338\\s\\Source\\WebAccessServices\\HttpHandlers\\MetadataManagementService.cs", 1328);
      try
      {
        ICycle cycle = MetadataManagementHelper.GetCycle(ConnectionManager.GetRepositoryHelper(this.context.Session, repoName));
        // Review cycles use the ICycle handler for this repository.
        return cycle.GetCycles();
      }
      catch (Exception ex)
      {
        throw ErrorHandler.Standardize(ex);
      }
    }

    /// <summary>
    /// Edit cycle by id
    /// </summary>
    [WAWebMethod]
    public string EditCycleById(string repoName, int id, WebCycle webCycle)
    {
      CallTracer.GetCallTracer().TraceMethod((object)null, "EditCycleById", "c:\\agent\\15338\\s\\Source\\WebAccessServices\\HttpHandlers\\MetadataManagementService.cs", 1345);
      try
      {
        ICycle cycle = MetadataManagementHelper.GetCycle(ConnectionManager.GetRepositoryHelper(this.context.Session, repoName));
        // Returns the string produced by EditCycleById for the cycle with the given id.
        return cycle.EditCycleById(id, webCycle);
      }
      catch (Exception ex)
      {
        throw ErrorHandler.Standardize(ex);
      }
    }

    /// <summary>
    /// Creates the cycle.
    /// </summary>
    /// <param name="webCycle">The web cycle.</param>
    [WAWebMethod]
    public string CreateCycle(string repoName, WebCycle webCycle)
    {
      CallTracer.GetCallTracer().TraceMethod((object)null, "CreateCycle", "c:\\agent\\15338\\s\\Source\\WebAccessServices\\HttpHandlers\\MetadataManagementService.cs", 1362);
      try
      {
        ICycle cycle = MetadataManagementHelper.GetCycle(ConnectionManager.GetRepositoryHelper(this.context.Session, repoName));
        // The handler returns the new cycle's id as an integer.
        int id = cycle.CreateCycle(webCycle);
        // The id is returned as a string, so 12 becomes "12". CreateEvent, CreateLocation and the
        // other records-management create methods return their integer ids unchanged.
        return id.ToString();
      }
      catch (Exception ex)
      {
        throw ErrorHandler.Standardize(ex);
      }
    }

    /// <summary>
    /// Delete one or more cycles
    /// </summary>
    /// <param name="ids">The ids.</param>
    [WAWebMethod]
    public void DeleteCycle(string repoName, int[] ids)
    {
      CallTracer.GetCallTracer().TraceMethod((object)null, "DeleteCycle", "c:\\agent\\15338\\s\\Source\\WebAccessServices\\HttpHandlers\\MetadataManagementService.cs", 1379);
      try
      {
        ICycle cycle = MetadataManagementHelper.GetCycle(ConnectionManager.GetRepositoryHelper(this.context.Session, repoName));
        cycle.DeleteCycles(ids);
      }
      catch (Exception ex)
      {
        throw ErrorHandler.Standardize(ex);
      }
    }

    #endregion management/RecordsManagement/cycle

    #region management/RecordsManagement/event

    /// <summary>
    /// Gets the record events.
    /// </summary>
    [WAWebMethod]
    public WebEvent[] GetRecordEvents(string repoName)
    {
      CallTracer.GetCallTracer().TraceMethod((object)null, "GetRecordEvents", "c:\\agent\\15338\\s\\Source\\WebAccessServices\\HttpHandlers\\MetadataManagementService.cs", 1396);
      try
      {
        IEvent eventProperties = MetadataManagementHelper.GetEvent(ConnectionManager.GetRepositoryHelper(this.context.Session, repoName));
        // Record events use the IEvent handler.
        return eventProperties.GetEvents();
      }
      catch (Exception ex)
      {
        throw ErrorHandler.Standardize(ex);
      }
    }

    /// <summary>
    /// Edit event by id
    /// </summary>
    [WAWebMethod]
    public string EditEventById(string repoName, int id, WebEvent webEvent)
    {
      CallTracer.GetCallTracer().TraceMethod((object)null, "EditEventById", "c:\\agent\\15338\\s\\Source\\WebAccessServices\\HttpHandlers\\MetadataManagementService.cs", 1413);
      try
      {
        IEvent eventProperties = MetadataManagementHelper.GetEvent(ConnectionManager.GetRepositoryHelper(this.context.Session, repoName));
        // Editing an event returns a string from the handler, while creating one returns an int.
        return eventProperties.EditEventById(id, webEvent);
      }
      catch (Exception ex)
      {
        throw ErrorHandler.Standardize(ex);
      }
    }

    /// <summary>
    /// Creates the event.
    /// </summary>
    /// <param name="webEvent">The web event.</param>
    [WAWebMethod]
    public int CreateEvent(string repoName, WebEvent webEvent)
    {
      CallTracer.GetCallTracer().TraceMethod((object)null, "CreateEvent", "c:\\agent\\15338\\s\\Source\\WebAccessServices\\HttpHandlers\\MetadataManagementService.cs", 1430);
      try
      {
        IEvent eventProperties = MetadataManagementHelper.GetEvent(ConnectionManager.GetRepositoryHelper(this.context.Session, repoName));
        // Returns the integer id produced for the new event.
        return eventProperties.CreateEvent(webEvent);
      }
      catch (Exception ex)
      {
        throw ErrorHandler.Standardize(ex);
      }
    }

    /// <summary>
    /// Delete one or more events
    /// </summary>
    /// <param name="ids">The ids.</param>
    [WAWebMethod]
    public void DeleteEvents(string repoName, int[] ids)
    {
      CallTracer.GetCallTracer().TraceMethod((object)null, "DeleteEvents", "c:\\agent\\15338\\s\\Source\\WebAccessServices\\HttpHandlers\\MetadataManagementService.cs", 1447);
      try
      {
        IEvent eventProperties = MetadataManagementHelper.GetEvent(ConnectionManager.GetRepositoryHelper(this.context.Session, repoName));
        // Event ids are integers, all deleted in one handler call.
        eventProperties.DeleteEvents(ids);
      }
      catch (Exception ex)
      {
        throw ErrorHandler.Standardize(ex);
      }
    }

    #endregion management/RecordsManagement/event

    #region management/RecordsManagement/locations

    /// <summary>
    /// Gets the record locations.
    /// </summary>
    [WAWebMethod]
    public WebLocation[] GetRecordLocations(string repoName)
    {
      CallTracer.GetCallTracer().TraceMethod((object)null, "GetRecordLocations", "c:\\agent\\15338\\s\\Source\\WebAccessServices\\HttpHandlers\\MetadataManagementService.cs", 1464);
      try
      {
        ILocation locationTracking = MetadataManagementHelper.GetLocation(ConnectionManager.GetRepositoryHelper(this.context.Session, repoName));
        // Locations use the ILocation handler.
        return locationTracking.GetLocations();
      }
      catch (Exception ex)
      {
        throw ErrorHandler.Standardize(ex);
      }
    }

    /// <summary>
    /// Delete one or more locations
    /// </summary>
    /// <param name="ids">The ids.</param>
    [WAWebMethod]
    public void DeleteLocations(string repoName, int[] ids)
    {
      CallTracer.GetCallTracer().TraceMethod((object)null, "DeleteLocations", "c:\\agent\\15338\\s\\Source\\WebAccessServices\\HttpHandlers\\MetadataManagementService.cs", 1482);
      try
      {
        ILocation locationTracking = MetadataManagementHelper.GetLocation(ConnectionManager.GetRepositoryHelper(this.context.Session, repoName));
        // All listed location ids are deleted in one handler call.
        locationTracking.DeleteLocations(ids);
      }
      catch (Exception ex)
      {
        throw ErrorHandler.Standardize(ex);
      }
    }

    /// <summary>
    /// Edit location by id. 
    /// Route the request to CreateLocation is the specified id doesn't exist
    /// </summary>
    /// <param name="id">the location id to edit</param>
    /// <param name="webLocation">the webLocation</param>
    [WAWebMethod]
    public int EditLocationById(string repoName, int id, WebLocation webLocation)
    {
      CallTracer.GetCallTracer().TraceMethod((object)null, "EditLocationById", "c:\\agent\\15338\\s\\Source\\WebAccessServices\\HttpHandlers\\MetadataManagementService.cs", 1499);
      try
      {
        ILocation locationTracking = MetadataManagementHelper.GetLocation(ConnectionManager.GetRepositoryHelper(this.context.Session, repoName));
        // Returns the integer id the handler reports. Whether the location is edited or created is
        // decided inside the handler.
        return locationTracking.EditLocationById(id, webLocation);
      }
      catch (Exception ex)
      {
        throw ErrorHandler.Standardize(ex);
      }
    }

    /// <summary>
    /// Creates the location.
    /// </summary>
    /// <param name="webLocation">The web location.</param>
    [WAWebMethod]
    public int CreateLocation(string repoName, WebLocation webLocation)
    {
      CallTracer.GetCallTracer().TraceMethod((object)null, "CreateLocation", "c:\\agent\\15338\\s\\Source\\WebAccessServices\\HttpHandlers\\MetadataManagementService.cs", 1516);
      try
      {
        ILocation locationTracking = MetadataManagementHelper.GetLocation(ConnectionManager.GetRepositoryHelper(this.context.Session, repoName));
        // Returns the integer id of the new location.
        return locationTracking.CreateLocation(webLocation);
      }
      catch (Exception ex)
      {
        throw ErrorHandler.Standardize(ex);
      }
    }

    #endregion management/RecordsManagement/locations

    #region management/RecordsManagement/schedule

    /// <summary>
    /// Gets the retention schedules.
    /// </summary>
    [WAWebMethod]
    public WebRetSchedule[] GetRetentionSchedules(string repoName)
    {
      CallTracer.GetCallTracer().TraceMethod((object)null, "GetRetentionSchedules", "c:\\agent\\15338\\s\\Source\\WebAccessServices\\HttpHandlers\\MetadataManagementService.cs", 1533);
      try
      {
        IRetSchedule retSchedule = MetadataManagementHelper.GetRetSchedule(ConnectionManager.GetRepositoryHelper(this.context.Session, repoName));
        // Retention schedules use the IRetSchedule handler.
        return retSchedule.GetRetSchedules();
      }
      catch (Exception ex)
      {
        throw ErrorHandler.Standardize(ex);
      }
    }

    /// <summary>
    /// Delete one or more schedules
    /// </summary>
    /// <param name="ids">The ids.</param>
    [WAWebMethod]
    public void DeleteRetentionSchedule(string repoName, int[] ids)
    {
      CallTracer.GetCallTracer().TraceMethod((object)null, "DeleteRetentionSchedule", "c:\\agent\\15338\\s\\Source\\WebAccessServices\\HttpHandlers\\MetadataManagementService.cs", 1550);
      try
      {
        IRetSchedule retSchedule = MetadataManagementHelper.GetRetSchedule(ConnectionManager.GetRepositoryHelper(this.context.Session, repoName));
        // All listed schedule ids are deleted in one handler call.
        retSchedule.DeleteRetSchedules(ids);
      }
      catch (Exception ex)
      {
        throw ErrorHandler.Standardize(ex);
      }
    }

    /// <summary>
    /// Edit retention schedule by id
    /// </summary>
    /// <param name="id">the retention id to edit</param>
    /// <param name="webRetSchedule">the webRetSchedule</param>
    [WAWebMethod]
    public int EditRetentionScheduleById(string repoName, int id, WebRetSchedule webRetSchedule)
    {
      CallTracer.GetCallTracer().TraceMethod((object)null, "EditRetentionScheduleById", "c:\\agent\\15338\\s\\Source\\WebAccessServices\\HttpHandlers\\MetadataManagementService.cs", 1567);
      try
      {
        IRetSchedule schedule = MetadataManagementHelper.GetRetSchedule(ConnectionManager.GetRepositoryHelper(this.context.Session, repoName));
        // The handler takes the schedule first and the id second, the reverse of this method's
        // parameters.
        return schedule.EditRetScheduleById(webRetSchedule, id);
      }
      catch (Exception ex)
      {
        throw ErrorHandler.Standardize(ex);
      }
    }

    /// <summary>
    /// Creates the retention schedule.
    /// </summary>
    [WAWebMethod]
    public int CreateRetentionSchedule(string repoName, WebRetSchedule webRetSchedule)
    {
      CallTracer.GetCallTracer().TraceMethod((object)null, "CreateRetentionSchedule", "c:\\agent\\15338\\s\\Source\\WebAccessServices\\HttpHandlers\\MetadataManagementService.cs", 1584);
      try
      {
        IRetSchedule retSchedule = MetadataManagementHelper.GetRetSchedule(ConnectionManager.GetRepositoryHelper(this.context.Session, repoName));
        // Returns the integer id of the new schedule.
        return retSchedule.CreateRetSchedule(webRetSchedule);
      }
      catch (Exception ex)
      {
        throw ErrorHandler.Standardize(ex);
      }
    }

    #endregion management/RecordsManagement/schedule

    #region management/RecordsManagement/cutoffs

    /// <summary>
    /// Gets the cutoffs.
    /// </summary>
    [WAWebMethod]
    public WebCutoff[] GetCutoffs(string repoName)
    {
      CallTracer.GetCallTracer().TraceMethod((object)null, "GetCutoffs", "c:\\agent\\15338\\s\\Source\\WebAccessServices\\HttpHandlers\\MetadataManagementService.cs", 1601);
      try
      {
        ICutoff cutoff = MetadataManagementHelper.GetCutoff(ConnectionManager.GetRepositoryHelper(this.context.Session, repoName));
        // Cutoffs use the ICutoff handler.
        return cutoff.GetCutoffs();
      }
      catch (Exception ex)
      {
        throw ErrorHandler.Standardize(ex);
      }
    }

    /// <summary>
    /// Delete one or more cutoffs
    /// </summary>
    /// <param name="ids">The ids.</param>
    [WAWebMethod]
    public void DeleteCutoff(string repoName, int[] ids)
    {
      CallTracer.GetCallTracer().TraceMethod((object)null, "DeleteCutoff", "c:\\agent\\15338\\s\\Source\\WebAccessServices\\HttpHandlers\\MetadataManagementService.cs", 1618);
      try
      {
        ICutoff cutoff = MetadataManagementHelper.GetCutoff(ConnectionManager.GetRepositoryHelper(this.context.Session, repoName));
        // All listed cutoff ids are deleted in one handler call.
        cutoff.DeleteCutoffs(ids);
      }
      catch (Exception ex)
      {
        throw ErrorHandler.Standardize(ex);
      }
    }

    /// <summary>
    /// Edit cutoff by id
    /// </summary>
    /// <param name="id">the cutoff id to edit</param>
    /// <param name="webCutoff">the webCutoff</param>
    [WAWebMethod]
    public int EditCutoffById(string repoName, int id, WebCutoff webCutoff)
    {
      CallTracer.GetCallTracer().TraceMethod((object)null, "EditCutoffById", "c:\\agent\\15338\\s\\Source\\WebAccessServices\\HttpHandlers\\MetadataManagementService.cs", 1635);
      try
      {
        ICutoff cutoff = MetadataManagementHelper.GetCutoff(ConnectionManager.GetRepositoryHelper(this.context.Session, repoName));
        // Returns the integer id the handler reports after the edit.
        return cutoff.EditCutoffById(id, webCutoff);
      }
      catch (Exception ex)
      {
        throw ErrorHandler.Standardize(ex);
      }
    }

    /// <summary>
    /// Creates the cutoff.
    /// </summary>
    [WAWebMethod]
    public int CreateCutoff(string repoName, WebCutoff webCutoff)
    {
      CallTracer.GetCallTracer().TraceMethod((object)null, "CreateCutoff", "c:\\agent\\15338\\s\\Source\\WebAccessServices\\HttpHandlers\\MetadataManagementService.cs", 1652);
      try
      {
        ICutoff cutoff = MetadataManagementHelper.GetCutoff(ConnectionManager.GetRepositoryHelper(this.context.Session, repoName));
        // Returns the integer id of the new cutoff.
        return cutoff.CreateCutoff(webCutoff);
      }
      catch (Exception ex)
      {
        throw ErrorHandler.Standardize(ex);
      }
    }

    #endregion management/RecordsManagement/cutoffs

    #region management/user

    /// <summary>
    /// Gets a list of users.
    /// </summary>
    [WAWebMethod]
    public WebUserListing GetUserList(string repoName, string searchString, WebTrusteeType[] searchTypes, int offset, int count, string sortColumn, bool sortIsAsc)
    {
      CallTracer.GetCallTracer().TraceMethod((object)null, "GetUserList", "c:\\agent\\15338\\s\\Source\\WebAccessServices\\HttpHandlers\\MetadataManagementService.cs", 1669);
      try
      {
        // count must be positive, and it is checked before the repository is resolved. For
        // example, count 0 or -5 throws "Invalid parameter for 'count'", which the catch
        // standardizes. offset is not checked here.
        if (count <= 0)
        {
          throw new Exception("Invalid parameter for 'count'");
        }
        // GetUser's result is cast to the concrete UserHandler before calling GetUserList. If the
        // helper returned another ITrustee type, the cast would throw InvalidCastException, which
        // is then standardized.
        UserHandler userHandler = (UserHandler)MetadataManagementHelper.GetUser(ConnectionManager.GetRepositoryHelper(this.context.Session, repoName));
        // Search text, trustee types, paging and sorting are all passed to the handler, which
        // builds the listing.
        return userHandler.GetUserList(searchString, searchTypes, offset, count, sortColumn, sortIsAsc);
      }
      catch (Exception ex)
      {
        throw ErrorHandler.Standardize(ex);
      }
    }

    /// <summary>
    /// Gets the user general info.
    /// </summary>
    /// <param name="sid">the security identifier.</param>
    [WAWebMethod]
    public WebTrustee GetUserGeneralInfo(string repoName, string sid)
    {
      CallTracer.GetCallTracer().TraceMethod((object)null, "GetUserGeneralInfo", "c:\\agent\\15338\\s\\Source\\WebAccessServices\\HttpHandlers\\MetadataManagementService.cs", 1689);
      try
      {
        WARepository wa = ConnectionManager.GetRepositoryHelper(this.context.Session, repoName);
        ITrustee userHandler = MetadataManagementHelper.GetUser(wa);
        // The system-manager connection is required for this lookup only outside cloud mode. In
        // cloud mode the general info is returned without that check.
        if (OperationMode.Mode != Obnevio.WebAccess.Common.Util.Mode.Cloud)
        {
          // CheckSystemManagerConnected runs before GetGeneralInfo, so when it throws, no user
          // information is read.
          ConnectionManager.CheckSystemManagerConnected(context, wa);
        }
        return userHandler.GetGeneralInfo(sid);
      }
      catch (Exception e)
      {
        throw ErrorHandler.Standardize(e);
      }
    }

    /// <summary>
    /// Gets a list of groups.
    /// </summary>
    [WAWebMethod]
    public WebTrustee[] GetGroupList(string repoName)
    {
      CallTracer.GetCallTracer().TraceMethod((object)null, "GetGroupList", "c:\\agent\\15338\\s\\Source\\WebAccessServices\\HttpHandlers\\MetadataManagementService.cs", 1710);
      try
      {
        // Groups use a separate trustee handler from GetGroup, while users come from GetUser.
        ITrustee groupHandler = MetadataManagementHelper.GetGroup(ConnectionManager.GetRepositoryHelper(this.context.Session, repoName));
        return groupHandler.GetList();
      }
      catch (Exception ex)
      {
        throw ErrorHandler.Standardize(ex);
      }
    }

    /// <summary>
    /// Gets the group general info.
    /// </summary>
    /// <param name="sid">the security identifier.</param>
    [WAWebMethod]
    public WebTrustee GetGroupGeneralInfo(string repoName, string sid)
    {
      CallTracer.GetCallTracer().TraceMethod((object) null, "GetGroupGeneralInfo", "c:\\agent\\15338\\s\\Source\\WebAccessServices\\HttpHandlers\\MetadataManagementService.cs", 1727);
      try
      {
        ITrustee groupHandler = MetadataManagementHelper.GetGroup(ConnectionManager.GetRepositoryHelper(this.context.Session, repoName));
        // Reads the group's general info by SID with no system-manager check.
        return groupHandler.GetGeneralInfo(sid);
      }
      catch (Exception ex)
      {
        throw ErrorHandler.Standardize(ex);
      }
    }

    /// <summary>
    /// Gets the effective authorization list for the specifed security identifier
    /// </summary>
    /// <param name="sid">The security ID.</param>
    [WAWebMethod]
    public WebAuthInheritList GetEffectiveAuthList(string repoName, string sid)
    {
      CallTracer.GetCallTracer().TraceMethod((object)null, "GetEffectiveAuthList", "c:\\agent\\15338\\s\\Source\\WebAccessServices\\HttpHandlers\\MetadataManagementService.cs", 1745);
      try
      {
        // The authorization list for a SID is read through the user handler.
        ITrustee userHandler = MetadataManagementHelper.GetUser(ConnectionManager.GetRepositoryHelper(this.context.Session, repoName));
        return userHandler.GetEffectiveAuthList(sid);
      }
      catch (Exception ex)
      {
        throw ErrorHandler.Standardize(ex);
      }
    }

    /// <summary>
    /// Sets the repository user general info.
    /// </summary>
    [WAWebMethod]
    public WebTrustee SetRepositoryUserGeneralInfo(string repoName, string sid, WebLfUser info)
    {
      CallTracer.GetCallTracer().TraceMethod((object)null, "SetRepositoryUserGeneralInfo", "c:\\agent\\15338\\s\\Source\\WebAccessServices\\HttpHandlers\\MetadataManagementService.cs", 1762);
      try
      {
        WARepository wa = ConnectionManager.GetRepositoryHelper(this.context.Session, repoName);
        ITrustee userHandler = MetadataManagementHelper.GetUser(wa);
        // Same rule as GetUserGeneralInfo: the system-manager check applies only outside cloud
        // mode, and it runs before any change is written.
        if (OperationMode.Mode != Obnevio.WebAccess.Common.Util.Mode.Cloud)
        {
          ConnectionManager.CheckSystemManagerConnected(context, wa);
        }
        // Returns the trustee the handler gives back after saving, so the client sees the stored
        // values.
        return userHandler.SetGeneralInfo(sid, info);
      }
      catch (Exception e)
      {
        throw ErrorHandler.Standardize(e);
      }
    }

    /// <summary>
    /// Sets the repository group general info.
    /// </summary>
    [WAWebMethod]
    public WebTrustee SetRepositoryGroupGeneralInfo(string repoName, string sid, WebLFGroup info)
    {
      CallTracer.GetCallTracer().TraceMethod((object)null, "SetRepositoryGroupGeneralInfo", "c:\\agent\\15338\\s\\Source\\WebAccessServices\\HttpHandlers\\MetadataManagementService.cs", 1783);
      try
      {
        // Repository group info is saved through the group handler with no system-manager check.
        ITrustee groupHandler = MetadataManagementHelper.GetGroup(ConnectionManager.GetRepositoryHelper(this.context.Session, repoName));
        return groupHandler.SetGeneralInfo(sid, info);
      }
      catch (Exception ex)
      {
        throw ErrorHandler.Standardize(ex);
      }
    }

    /// <summary>
    /// Sets the windows user general info.
    /// </summary>
    [WAWebMethod]
    public WebTrustee SetWindowsUserGeneralInfo(string repoName, string sid, WebWindowsUser info)
    {
      CallTracer.GetCallTracer().TraceMethod((object)null, "SetWindowsUserGeneralInfo", "c:\\agent\\15338\\s\\Source\\WebAccessServices\\HttpHandlers\\MetadataManagementService.cs", 1802);
      try
      {
        WARepository wa = ConnectionManager.GetRepositoryHelper(this.context.Session, repoName);
        ITrustee userHandler = MetadataManagementHelper.GetUser(wa);
        // For Windows users the check depends on the server's license regime, not on cloud mode.
        // It runs only under LicenseRegime.Named.
        if (wa.Server.LicenseRegime == LicenseRegime.Named)
        {
          ConnectionManager.CheckSystemManagerConnected(context, wa);
        }
        // The same SetGeneralInfo call as for repository users, but with a WebWindowsUser.
        return userHandler.SetGeneralInfo(sid, info);
      }
      catch (Exception e)
      {
        throw ErrorHandler.Standardize(e);
      }
    }

    /// <summary>
    /// Sets the windows group general info.
    /// </summary>
    [WAWebMethod]
    public WebTrustee SetWindowsGroupGeneralInfo(string repoName, string sid, WebTrustee info)
    {
      CallTracer.GetCallTracer().TraceMethod((object)null, "SetWindowsGroupGeneralInfo", "c:\\agent\\15338\\s\\Source\\WebAccessServices\\HttpHandlers\\MetadataManagementService.cs", 1823);
      try
      {
        // Windows group info is saved through the group handler.
        ITrustee handler = MetadataManagementHelper.GetGroup(ConnectionManager.GetRepositoryHelper(this.context.Session, repoName));
        return handler.SetGeneralInfo(sid, info);
      }
      catch (Exception ex)
      {
        throw ErrorHandler.Standardize(ex);
      }
    }

    /// <summary>
    /// Gets the rights info.
    /// </summary>
    /// <param name="sid">the security identifier.</param>
    [WAWebMethod]
    public WebEffectiveRightsList GetEffectiveRights(string repoName, string sid)
    {
      CallTracer.GetCallTracer().TraceMethod((object)null, "GetEffectiveRights", "c:\\agent\\15338\\s\\Source\\WebAccessServices\\HttpHandlers\\MetadataManagementService.cs", 1840);
      try
      {
        // Effective rights for a SID are read through the user handler.
        ITrustee userHandler = MetadataManagementHelper.GetUser(ConnectionManager.GetRepositoryHelper(this.context.Session, repoName));
        return userHandler.GetEffectiveRights(sid);
      }
      catch (Exception ex)
      {
        throw ErrorHandler.Standardize(ex);
      }
    }

    /// <summary>
    /// Sets the rights info of the specified identity.
    /// </summary>
    [WAWebMethod]
    public SetEffectiveRightsResult SetRightsInfo(string repoName, string sid, WebTrustee trustee)
    {
      CallTracer.GetCallTracer().TraceMethod((object)null, "SetRightsInfo", "c:\\agent\\15338\\s\\Source\\WebAccessServices\\HttpHandlers\\MetadataManagementService.cs", 1857);
      try
      {
        WARepository waRepository = ConnectionManager.GetRepositoryHelper(this.context.Session, repoName);
        // One user handler is used both to write the rights and to read them back below.
        ITrustee connectionHandler = MetadataManagementHelper.GetUser(waRepository);
        // The rights are written before the SecurityIdentifier is built. If trustee.ID then fails
        // to parse, the write has already happened but the client receives an error.
        connectionHandler.SetRightsInfo(sid, trustee);

        // The SID is built from trustee.ID, not from the sid parameter. The string must be in
        // standard SID form such as "S-1-5-32-544", or the constructor throws ArgumentException.
        System.Security.Principal.SecurityIdentifier securityID = new System.Security.Principal.SecurityIdentifier(trustee.ID);
        // SecurityIdentifier compares by value with ==, so this is true when the changed trustee
        // is the signed-in user.
        bool affectsCurrentUser = waRepository.SessionAdapter.UserIdentity == securityID;
        if (!affectsCurrentUser)
        {
          // If the trustee is not the user, the change still affects the user when the trustee is
          // one of the session's group identities.
          affectsCurrentUser = waRepository.SessionAdapter.GetGroupIdentities().Contains(securityID);
        }

        // The rights are re-read after the write, so the response shows the stored result.
        // AffectCurrentUser tells the client whether its own permissions may have changed.
        return new SetEffectiveRightsResult {RightsList = connectionHandler.GetEffectiveRights(sid), AffectCurrentUser = affectsCurrentUser };
      }
      catch (Exception ex)
      {
        throw ErrorHandler.Standardize(ex);
      }
    }

    /// <summary>
    /// Gets the account attributes list.
    /// </summary>
    /// <param name="sid">the security identifier.</param>
    /// <param name="showSysAttr">if set to <c>true</c> [show system attribute].</param>
    [WAWebMethod]
    public WebAttributes[] GetAccountAttributesList(string repoName, string sid, bool showSysAttr)
    {
      CallTracer.GetCallTracer().TraceMethod((object)null, "GetAccountAttributesList", "c:\\agent\\15338\\s\\Source\\WebAccessServices\\HttpHandlers\\MetadataManagementService.cs", 1884);
      try
      {
        ITrustee userHandler = MetadataManagementHelper.GetUser(ConnectionManager.GetRepositoryHelper(this.context.Session, repoName));
        // showSysAttr is forwarded to the handler, which decides whether system attributes are
        // included.
        return userHandler.GetAccountAttributesList(sid, showSysAttr);
      }
      catch (Exception ex)
      {
        throw ErrorHandler.Standardize(ex);
      }
    }

    /// <summary>
    /// Adds the account attribute.
    /// </summary>
    /// <param name="sid">the security identifier.</param>
    /// <param name="attrInfo">The attr info.</param>
    [WAWebMethod]
    public void AddAccountAttribute(string repoName, string sid, WebAttributes attrInfo)
    {
      CallTracer.GetCallTracer().TraceMethod((object)null, "AddAccountAttribute", "c:\\agent\\15338\\s\\Source\\WebAccessServices\\HttpHandlers\\MetadataManagementService.cs", 1901);
      try
      {
        ITrustee userHandler = MetadataManagementHelper.GetUser(ConnectionManager.GetRepositoryHelper(this.context.Session, repoName));
        // Adds one attribute to the account with the given SID.
        userHandler.AddAccountAttributes(sid, attrInfo);
      }
      catch (Exception ex)
      {
        throw ErrorHandler.Standardize(ex);
      }
    }

    /// <summary>
    /// Removes the account attributes.
    /// </summary>
    /// <param name="sid">the security identifier.</param>
    /// <param name="list">The account attribute list.</param>
    [WAWebMethod]
    public void RemoveAccountAttributes(string repoName, string sid, WebAttributes[] list)
    {
      CallTracer.GetCallTracer().TraceMethod((object)null, "RemoveAccountAttributes", "c:\\agent\\15338\\s\\Source\\WebAccessServices\\HttpHandlers\\MetadataManagementService.cs", 1918);
      try
      {
        ITrustee userHandler = MetadataManagementHelper.GetUser(ConnectionManager.GetRepositoryHelper(this.context.Session, repoName));
        // Removes all listed attributes from the account in one call.
        userHandler.RemoveAccountAttributes(sid, list);
      }
      catch (Exception ex)
      {
        throw ErrorHandler.Standardize(ex);
      }
    }

    /// <summary>
    /// Modifies the account attributes.
    /// </summary>
    /// <param name="sid">the security identifier.</param>
    /// <param name="attrInfo">The attribute info.</param>
    [WAWebMethod]
    public void ModifyAccountAttributes(string repoName, string sid, WebAttributes attrInfo)
    {
      CallTracer.GetCallTracer().TraceMethod((object)null, "ModifyAccountAttributes", "c:\\agent\\15338\\s\\Source\\WebAccessServices\\HttpHandlers\\MetadataManagementService.cs", 1935);
      try
      {
        ITrustee userHandler = MetadataManagementHelper.GetUser(ConnectionManager.GetRepositoryHelper(this.context.Session, repoName));
        // Changes one existing attribute of the account.
        userHandler.ModifyAccountAttributes(sid, attrInfo);
      }
      catch (Exception ex)
      {
        throw ErrorHandler.Standardize(ex);
      }
    }

    /// <summary>
    /// Gets the audit info.
    /// </summary>
    /// <param name="sid">The SID.</param>
    [WAWebMethod]
    public AuditInfo GetAuditInfo(string repoName, string sid)
    {
      CallTracer.GetCallTracer().TraceMethod((object)null, "GetAuditInfo", "c:\\agent\\15338\\s\\Source\\WebAccessServices\\HttpHandlers\\MetadataManagementService.cs", 1952);
      try
      {
        ITrustee userHandler = MetadataManagementHelper.GetUser(ConnectionManager.GetRepositoryHelper(this.context.Session, repoName));
        // Reads the audit settings for the SID.
        return userHandler.GetAuditInfo(sid);
      }
      catch (Exception ex)
      {
        throw ErrorHandler.Standardize(ex);
      }
    }

    /// <summary>
    /// Sets the audit info.
    /// </summary>
    /// <param name="sid">The SID.</param>
    /// <param name="auditInfo">The audit info.</param>
    [WAWebMethod]
    public AuditInfo SetAuditInfo(string repoName, string sid, AuditInfo auditInfo)
    {
      CallTracer.GetCallTracer().TraceMethod((object)null, "SetAuditInfo", "c:\\agent\\15338\\s\\Source\\WebAccessServices\\HttpHandlers\\MetadataManagementService.cs", 1969);
      try
      {
        ITrustee userHandler = MetadataManagementHelper.GetUser(ConnectionManager.GetRepositoryHelper(this.context.Session, repoName));
        // Writes the audit settings and then reads them back, so the returned AuditInfo is what
        // the handler stored, not the object that was sent.
        userHandler.SetAuditInfo(sid, auditInfo);
        return userHandler.GetAuditInfo(sid);
      }
      catch (Exception ex)
      {
        throw ErrorHandler.Standardize(ex);
      }
    }

    /// <summary>
    /// Sets the name of the account.
    /// </summary>
    /// <param name="id">The ID.</param>
    /// <param name="type">The account type.</param>
    /// <param name="name">Name of the account.</param>
    [WAWebMethod]
    public string SetAccountName(string repoName, string id, WebTrusteeType type, string name)
    {
      CallTracer.GetCallTracer().TraceMethod((object)null, "SetAccountName", "c:\\agent\\15338\\s\\Source\\WebAccessServices\\HttpHandlers\\MetadataManagementService.cs", 1987);
      try
      {
        WARepository wa = ConnectionManager.GetRepositoryHelper(this.context.Session, repoName);
        // Starts as null. Only the two account types tested below get a handler.
        ITrustee accountHandler = null;
        // Each of the two handled trustee types gets its own helper: GetLFUser for users,
        // GetLFGroup for groups. These differ from GetUser and GetGroup used elsewhere.
        if (type == WebTrusteeType.ObnevioUser)
        {
          accountHandler = MetadataManagementHelper.GetLFUser(wa);
        }
        else if (type == WebTrusteeType.ObnevioGroup)
        {
          accountHandler = MetadataManagementHelper.GetLFGroup(wa);
        }

        // For any other trustee type, the method returns an empty string and renames nothing, with
        // no error.
        return accountHandler != null ? accountHandler.SetAccountName(id, name) : "";
      }
      catch (Exception ex)
      {
        throw ErrorHandler.Standardize(ex);
      }
    }

    /// <summary>
    /// Adds the repository user.
    /// </summary>
    [WAWebMethod]
    public string AddRepositoryUser(string repoName, WebLfUser info)
    {
      CallTracer.GetCallTracer().TraceMethod((object)null, "AddRepositoryUser", "c:\\agent\\15338\\s\\Source\\WebAccessServices\\HttpHandlers\\MetadataManagementService.cs", 2013);
      try
      {
        WARepository wa = ConnectionManager.GetRepositoryHelper(this.context.Session, repoName);
        // Adding a repository user always requires the system-manager connection, whatever the
        // mode or license regime, and the check comes before the handler is built.
        ConnectionManager.CheckSystemManagerConnected(context, wa);
        ITrustee handler = MetadataManagementHelper.GetUser(wa);
        // Returns the string AddAccount produces for the new user.
        return handler.AddAccount(info);
      }
      catch (Exception ex)
      {
        throw ErrorHandler.Standardize(ex);
      }
    }

    /// <summary>
    /// Adds the windows account.
    /// </summary>
    [WAWebMethod]
    public string AddWindowsAccount(string repoName, WebWindowsUser info)
    {
      CallTracer.GetCallTracer().TraceMethod((object)null, "AddWindowsAccount", "c:\\agent\\15338\\s\\Source\\WebAccessServices\\HttpHandlers\\MetadataManagementService.cs", 2031);
      try
      {
        WARepository wa = ConnectionManager.GetRepositoryHelper(this.context.Session, repoName);
        ITrustee userHandler = MetadataManagementHelper.GetUser(wa);
        // As in SetWindowsUserGeneralInfo, the system-manager check applies only under
        // LicenseRegime.Named.
        if (wa.Server.LicenseRegime == LicenseRegime.Named)
        {
          ConnectionManager.CheckSystemManagerConnected(context, wa);
        }
        return userHandler.AddAccount(info);
      }
      catch (Exception ex)
      {
        throw ErrorHandler.Standardize(ex);
      }
    }

    /// <summary>
    /// Deletes the accounts.
    /// </summary>
    /// <param name="ids">The ids.</param>
    [WAWebMethod]
    public void DeleteAccounts(string repoName, string[] ids)
    {
      CallTracer.GetCallTracer().TraceMethod((object)null, "DeleteAccounts", "c:\\agent\\15338\\s\\Source\\WebAccessServices\\HttpHandlers\\MetadataManagementService.cs", 2052);
      try
      {
        WARepository wa = ConnectionManager.GetRepositoryHelper(this.context.Session, repoName);
        // Deleting accounts always requires the system-manager connection. The check runs before
        // any deletion.
        ConnectionManager.CheckSystemManagerConnected(context, wa);
        ITrustee userHandler = MetadataManagementHelper.GetUser(wa);
        userHandler.DeleteAccounts(ids);
      }
      catch (Exception ex)
      {
        throw ErrorHandler.Standardize(ex);
      }
    }

    /// <summary>
    /// Adds the repository group.
    /// </summary>
    [WAWebMethod]
    public string AddRepositoryGroup(string repoName, WebLFGroup info)
    {
      CallTracer.GetCallTracer().TraceMethod((object)null, "AddRepositoryGroup", "c:\\agent\\15338\\s\\Source\\WebAccessServices\\HttpHandlers\\MetadataManagementService.cs", 2070);
      try
      {
        WARepository wa = ConnectionManager.GetRepositoryHelper(this.context.Session, repoName);
        ConnectionManager.CheckSystemManagerConnected(context, wa);
        // Group creation uses GetLFGroup, while DeleteGroups below uses GetGroup.
        ITrustee handler = MetadataManagementHelper.GetLFGroup(wa);
        // Returns the string AddAccount produces for the new group.
        return handler.AddAccount(info);
      }
      catch (Exception ex)
      {
        throw ErrorHandler.Standardize(ex);
      }
    }

    /// <summary>
    /// Deletes the groups.
    /// </summary>
    /// <param name="ids">The ids.</param>
    [WAWebMethod]
    public void DeleteGroups(string repoName, string[] ids)
    {
      CallTracer.GetCallTracer().TraceMethod((object)null, "DeleteGroups", "c:\\agent\\15338\\s\\Source\\WebAccessServices\\HttpHandlers\\MetadataManagementService.cs", 2088);
      try
      {
        ITrustee groupHandler = MetadataManagementHelper.GetGroup(ConnectionManager.GetRepositoryHelper(this.context.Session, repoName));
        // Group deletion uses the group handler's DeleteAccounts, with no system-manager check.
        groupHandler.DeleteAccounts(ids);
      }
      catch (Exception ex)
      {
        throw ErrorHandler.Standardize(ex);
      }
    }

    /// <summary>
    /// Sets the password policy.
    /// </summary>
    [WAWebMethod]
    public void SetPasswordPolicy(string repoName, PasswordPolicyInfo info)
    {
      CallTracer.GetCallTracer().TraceMethod((object)null, "SetPasswordPolicy", "c:\\agent\\15338\\s\\Source\\WebAccessServices\\HttpHandlers\\MetadataManagementService.cs", 2105);
      try
      {
        ITrustee userHandler = MetadataManagementHelper.GetUser(ConnectionManager.GetRepositoryHelper(this.context.Session, repoName));
        // The password policy is saved through the user handler.
        userHandler.SetPasswordPolicyInfo(info);
      }
      catch (Exception ex)
      {
        throw ErrorHandler.Standardize(ex);
      }
    }

    /// <summary>
    /// Sets the account lockout.
    /// </summary>
    [WAWebMethod]
    public void SetAccountLockout(string repoName, AccountLockoutInfo info)
    {
      CallTracer.GetCallTracer().TraceMethod((object)null, "SetAccountLockout", "c:\\agent\\15338\\s\\Source\\WebAccessServices\\HttpHandlers\\MetadataManagementService.cs", 2122);
      try
      {
        ITrustee userHandler = MetadataManagementHelper.GetUser(ConnectionManager.GetRepositoryHelper(this.context.Session, repoName));
        // Account lockout settings are saved through the user handler.
        userHandler.SetAccountLockoutInfo(info);
      }
      catch (Exception ex)
      {
        throw ErrorHandler.Standardize(ex);
      }
    }

    /// <summary>
    /// Signs in as system manager.
    /// </summary>
    /// <param name="userName">Name of the user.</param>
    /// <param name="password">The password.</param>
    [WAWebMethod]
    public string SignInSystemManager(string repoName, string userName, string password)
    {
      CallTracer.GetCallTracer().TraceMethod((object)null, "SignInSystemManager", "c:\\agent\\15338\\s\\Source\\WebAccessServices\\HttpHandlers\\MetadataManagementService.cs", 2139);
      try
      {
        WARepository wa = ConnectionManager.GetRepositoryHelper(this.context.Session, repoName);
        // Signs in with the supplied credentials, passing along whether the current repository
        // session is secure so the system-manager connection follows the same setting.
        ConnectionManager.SignInAsSystemManager(wa, userName, password, wa.SessionAdapter.IsSecure);
        // On success, the supplied user name is returned unchanged. A failed sign-in throws and is
        // standardized instead.
        return userName;
      }
      catch (Exception ex)
      {
        throw ErrorHandler.Standardize(ex);
      }
    }

    /// <summary>
    /// Signs out as system manager.
    /// </summary>
    [WAWebMethod]
    public void SignOutSystemManager(string repoName)
    {
      CallTracer.GetCallTracer().TraceMethod((object)null, "SignOutSystemManager", "c:\\agent\\15338\\s\\Source\\WebAccessServices\\HttpHandlers\\MetadataManagementService.cs", 2157);
      try
      {
        // The request context is passed in as well as the repository, so sign-out can work with
        // per-request state.
        ConnectionManager.SignOutAsSystemManager(ConnectionManager.GetRepositoryHelper(this.context.Session, repoName), context);
      }
      catch (Exception ex)
      {
        throw ErrorHandler.Standardize(ex);
      }
    }

    /// <summary>
    /// Gets all members including users and subgroups of the specified group and (optional) available users and subgroups
    /// </summary>
    /// <param name="sid">The group security identifier.</param>
    /// <param name="searchString"> Wildcard matches only available members</param>
    /// <param name="count">The count of returned available members</param>
    /// <param name="extractAvailable">If False, only needs to return a list of members in the group;
    /// True does searching available members</param>
    [WAWebMethod]
    public GroupMembers GetGroupMemebers(string repoName, string sid, string searchString, int count, bool extractAvailable)
    {
      CallTracer.GetCallTracer().TraceMethod((object) null, "GetGroupMemebers", "c:\\agent\\15338\\s\\Source\\WebAccessServices\\HttpHandlers\\MetadataManagementService.cs", 2174);
      try
      {
        ITrustee handler = MetadataManagementHelper.GetGroup(ConnectionManager.GetRepositoryHelper(this.context.Session, repoName));
        // extractAvailable decides whether the handler also searches for available members.
        // searchString and count apply only to that search.
        return handler.GetGroupMembers(sid, searchString, count, extractAvailable);
      }
      catch (Exception ex)
      {
        throw ErrorHandler.Standardize(ex);
      }
    }

    /// <summary>
    /// Searches all available accounts that are not members of the specified group
    /// </summary>
    /// <param name="sid">The group security identifier.</param>
    /// <param name="searchString">Wildcard matches only available members</param>
    /// <param name="count">The count of returned available members</param>
    [WAWebMethod]
    public GroupMembers GetAvailableGroupMemebers(string repoName, string sid, string searchString, int count)
    {
      CallTracer.GetCallTracer().TraceMethod((object) null, "GetAvailableGroupMemebers", "c:\\agent\\15338\\s\\Source\\WebAccessServices\\HttpHandlers\\MetadataManagementService.cs", 2191);
      try
      {
        ITrustee handler = MetadataManagementHelper.GetGroup(ConnectionManager.GetRepositoryHelper(this.context.Session, repoName));
        // Returns only accounts available to join the group, found through the group handler.
        return handler.GetAvailableGroupMembers(sid, searchString, count);
      }
      catch (Exception ex)
      {
        throw ErrorHandler.Standardize(ex);
      }
    }

    /// <summary>
    /// Sets members for the specified group
    /// </summary>
    /// <param name="sid">Security identifier of the group to add members to</param>
    /// <param name="memberList">list of Member Sids </param>
    /// <param name="count">Number of available members to return when fetching available members</param>
    [WAWebMethod]
    public GroupMembers SetGroupMemebers(string repoName, string sid, WebTypeTrustee[] memberList, int count)
    {
      CallTracer.GetCallTracer().TraceMethod((object) null, "SetGroupMemebers", "c:\\agent\\15338\\s\\Source\\WebAccessServices\\HttpHandlers\\MetadataManagementService.cs", 2208);
      try
      {
        ITrustee handler = MetadataManagementHelper.GetGroup(ConnectionManager.GetRepositoryHelper(this.context.Session, repoName));
        // Sets the group's members and returns the result of the handler's SetGroupMembers, which
        // receives count as well.
        return handler.SetGroupMembers(sid, memberList, count);
      }
      catch (Exception ex)
      {
        throw ErrorHandler.Standardize(ex);
      }
    }

    /// <summary>
    /// Gets list of named users
    /// </summary>
    /// <param name="showSysAttr">if set to <c>true</c> [show system attribute].</param>
    [WAWebMethod]
    public NamedUsersDevice[] GetNamedUserList(string repoName, string sid, bool showSysAttr)
    {
      CallTracer.GetCallTracer().TraceMethod((object)null, "GetNamedUserList", "c:\\agent\\15338\\s\\Source\\WebAccessServices\\HttpHandlers\\MetadataManagementService.cs", 2225);
      try
      {
        WARepository wa = ConnectionManager.GetRepositoryHelper(this.context.Session, repoName);
        // Reading named users always requires the system-manager connection.
        ConnectionManager.CheckSystemManagerConnected(context, wa);
        INamedUser handler = MetadataManagementHelper.GetNamedUser(wa);
        // isCloud is true exactly when the server's license regime is Named, and that value is
        // what GetContents receives.
        bool isCloud = wa.Server.LicenseRegime == LicenseRegime.Named;
        // sid and showSysAttr are not passed on. Only the license-based flag affects the listing.
        return handler.GetContents(isCloud);
      }
      catch (Exception ex)
      {
        throw ErrorHandler.Standardize(ex);
      }
    }

    /// <summary>
    /// Deletes the named user.
    /// </summary>
    /// <param name="entryList">The entry list.</param>
    [WAWebMethod]
    public void DeleteNamedUser(string repoName, NamedUsersDevice[] entryList)
    {
      CallTracer.GetCallTracer().TraceMethod((object)null, "DeleteNamedUser", "c:\\agent\\15338\\s\\Source\\WebAccessServices\\HttpHandlers\\MetadataManagementService.cs", 2244);
      try
      {
        WARepository wa = ConnectionManager.GetRepositoryHelper(this.context.Session, repoName);
        // Deleting named users also requires the system-manager connection first.
        ConnectionManager.CheckSystemManagerConnected(context, wa);
        INamedUser handler = MetadataManagementHelper.GetNamedUser(wa);
        handler.DeleteNamedUser(entryList);
      }
      catch (Exception ex)
      {
        throw ErrorHandler.Standardize(ex);
      }
    }

    /// <summary>
    /// Updates the named user.
    /// </summary>
    /// <param name="appendList">The append list.</param>
    /// <param name="removeList">The remove list.</param>
    [WAWebMethod]
    public void UpdateNamedUser(string repoName, WebTypeTrustee[] appendList, WebTypeTrustee[] removeList)
    {
      CallTracer.GetCallTracer().TraceMethod((object)null, "UpdateNamedUser", "c:\\agent\\15338\\s\\Source\\WebAccessServices\\HttpHandlers\\MetadataManagementService.cs", 2263);
      try
      {
        WARepository wa = ConnectionManager.GetRepositoryHelper(this.context.Session, repoName);
        // Updating named users requires the system-manager connection. Both the append and the
        // remove lists are applied in one handler call.
        ConnectionManager.CheckSystemManagerConnected(context, wa);
        INamedUser handler = MetadataManagementHelper.GetNamedUser(wa);
        handler.UpdateNamedUser(appendList, removeList);
      }
      catch (Exception ex)
      {
        throw ErrorHandler.Standardize(ex);
      }
    }

    /// <summary>
    /// Gets the LDAP server profile list.
    /// </summary>
    /// <param name="showSysAttr">if set to <c>true</c> [show system attribute].</param>
    [WAWebMethod]
    public WebServerProfile[] GetLDAPServerProfileList(string repoName, string sid, bool showSysAttr)
    {
      CallTracer.GetCallTracer().TraceMethod((object)null, "GetLDAPServerProfileList", "c:\\agent\\15338\\s\\Source\\WebAccessServices\\HttpHandlers\\MetadataManagementService.cs", 2282);
      try
      {
        // LDAP server profiles use a separate IServerProfile handler. sid and showSysAttr are not
        // passed to it.
        IServerProfile handler = MetadataManagementHelper.GetServerProfileHandler(ConnectionManager.GetRepositoryHelper(this.context.Session, repoName));
        return handler.GetServerProfilesList();
      }
      catch (Exception ex)
      {
        throw ErrorHandler.Standardize(ex);
      }
    }

    /// <summary>
    /// Sets the LDAP server profile info.
    /// </summary>
    /// <param name="id">The id.</param>
    [WAWebMethod]
    public void SetLDAPServerProfileInfo(string repoName, int id, WebServerProfile profile)
    {
      CallTracer.GetCallTracer().TraceMethod((object)null, "SetLDAPServerProfileInfo", "c:\\agent\\15338\\s\\Source\\WebAccessServices\\HttpHandlers\\MetadataManagementService.cs", 2300);
      try
      {
        IServerProfile handler = MetadataManagementHelper.GetServerProfileHandler(ConnectionManager.GetRepositoryHelper(this.context.Session, repoName));
        // Saves the profile under the given integer id.
        handler.SetServerProfileInfo(id, profile);
      }
      catch (Exception ex)
      {
        throw ErrorHandler.Standardize(ex);
      }
    }

    /// <summary>
    /// Creates the LDAP server profile info.
    /// </summary>
    [WAWebMethod]
    public void CreateLDAPServerProfileInfo(string repoName, WebServerProfile profile)
    {
      CallTracer.GetCallTracer().TraceMethod((object)null, "CreateLDAPServerProfileInfo", "c:\\agent\\15338\\s\\Source\\WebAccessServices\\HttpHandlers\\MetadataManagementService.cs", 2317);
      try
      {
        IServerProfile handler = MetadataManagementHelper.GetServerProfileHandler(ConnectionManager.GetRepositoryHelper(this.context.Session, repoName));
        // Creates a new profile from the submitted data.
        handler.CreateServerProfile(profile);
      }
      catch (Exception ex)
      {
        throw ErrorHandler.Standardize(ex);
      }
    }

    /// <summary>
    /// Deletes the LDAP server profile info.
    /// </summary>
    /// <param name="idList">The id list.</param>
    [WAWebMethod]
    public void DeleteLDAPServerProfileInfo(string repoName, int[] idList)
    {
      CallTracer.GetCallTracer().TraceMethod((object)null, "DeleteLDAPServerProfileInfo", "c:\\agent\\15338\\s\\Source\\WebAccessServices\\HttpHandlers\\MetadataManagementService.cs", 2334);
      try
      {
        IServerProfile handler = MetadataManagementHelper.GetServerProfileHandler(ConnectionManager.GetRepositoryHelper(this.context.Session, repoName));
        // All listed profile ids are deleted in one handler call.
        handler.DeleteServerProfiles(idList);
      }
      catch (Exception ex)
      {
        throw ErrorHandler.Standardize(ex);
      }
    }
    #endregion management/user

    #region repository/options

    /// <summary>
    /// Gets the associated templates.
    /// </summary>
    [WAWebMethod]
    public string[] GetAssociatedTemplates(string repoName)
    {
      CallTracer.GetCallTracer().TraceMethod((object)null, "GetAssociatedTemplates", "c:\\agent\\15338\\s\\Source\\WebAccessServices\\HttpHandlers\\MetadataManagementService.cs", 2351);
      try
      {
        IRepositoryOption repoOptionHandler = MetadataManagementHelper.GetRepositoryOption(ConnectionManager.GetRepositoryHelper(this.context.Session, repoName));
        // Returns the associated template names as a string array.
        return repoOptionHandler.GetAssociatedTemplates();
      }
      catch (Exception ex)
      {
        throw ErrorHandler.Standardize(ex);
      }
    }

    /// <summary>
    /// Removes the specified associated template name.
    /// </summary>
    [WAWebMethod]
    public void RemoveAssociatedTemplate(string repoName, string templateName)
    {
      CallTracer.GetCallTracer().TraceMethod((object)null, "RemoveAssociatedTemplate", "c:\\agent\\15338\\s\\Source\\WebAccessServices\\HttpHandlers\\MetadataManagementService.cs", 2368);
      try
      {
        IRepositoryOption repoOptionHandler = MetadataManagementHelper.GetRepositoryOption(ConnectionManager.GetRepositoryHelper(this.context.Session, repoName));
        // Templates are removed from the association by name, not by id.
        repoOptionHandler.RemoveAssociatedTemplate(templateName);
      }
      catch (Exception ex)
      {
        throw ErrorHandler.Standardize(ex);
      }
    }

    /// <summary>
    /// Sets the fields' property
    /// </summary>
    [WAWebMethod]
    public void SetFieldsProperty(string repoName, WebProperty[] properties)
    {
      CallTracer.GetCallTracer().TraceMethod((object)null, "SetFieldsProperty", "c:\\agent\\15338\\s\\Source\\WebAccessServices\\HttpHandlers\\MetadataManagementService.cs", 2385);
      try
      {
        IRepositoryOption repoOptionHandler = MetadataManagementHelper.GetRepositoryOption(ConnectionManager.GetRepositoryHelper(this.context.Session, repoName));
        // Applies all property entries for fields through the repository-option handler.
        repoOptionHandler.SetFieldsProperty(properties);
      }
      catch (Exception ex)
      {
        throw ErrorHandler.Standardize(ex);
      }
    }

    /// <summary>
    /// Sets the outlook import.
    /// </summary>
    [WAWebMethod]
    public WebOutlookOption SetOutlookImport(string repoName, WebOutlookOption option, bool isClear)
    {
      CallTracer.GetCallTracer().TraceMethod((object)null, "SetOutlookImport", "c:\\agent\\15338\\s\\Source\\WebAccessServices\\HttpHandlers\\MetadataManagementService.cs", 2403);
      try
      {
        IRepositoryOption repoOptionHandler = MetadataManagementHelper.GetRepositoryOption(ConnectionManager.GetRepositoryHelper(this.context.Session, repoName));
        // isClear is passed with the option object. The handler returns the option that was
        // stored.
        return repoOptionHandler.SetOutlookImport(option, isClear);
      }
      catch (Exception ex)
      {
        throw ErrorHandler.Standardize(ex);
      }
    }

    /// <summary>
    /// Sets the laser app specific non-domain configuration.
    /// </summary>
    /// <param name="repoName">Name of the repo.</param>
    /// <param name="laserAppConfig">The laser application configuration.</param>
    [WAWebMethod]
    public WebLaserAppConfigure SetLaserAppConfigure(string repoName, WebLaserAppConfigure laserAppConfig)
    {
      CallTracer.GetCallTracer().TraceMethod((object)null, "SetLaserAppConfigure", "c:\\agent\\15338\\s\\Source\\WebAccessServices\\HttpHandlers\\MetadataManagementService.cs", 2420);
      try
      {
        // The handler is built first, but the configuration object is changed in place in cloud
        // mode before it is stored below.
        IRepositoryOption repoOptionHandler = MetadataManagementHelper.GetRepositoryOption(ConnectionManager.GetRepositoryHelper(this.context.Session, repoName));

        if (OperationMode.Mode == Obnevio.WebAccess.Common.Util.Mode.Cloud)
        {
          // Construct LF Web Access URL to the cloud repo
          string cloudUrlPattern = System.Configuration.ConfigurationManager.AppSettings["CloudUrlPattern"];
          // If the CloudUrlPattern app setting is absent, the existing ObnevioWebAccessURL
          // stays as supplied by the client.
          if (cloudUrlPattern != null)
          {
            // Matches placeholders written as a dollar sign with a number in braces, capturing the
            // number.
            Regex r = new Regex(@"\$\{(\d+)\}");
            // Rewrites each placeholder into the composite format form, so "x${0}y" becomes
            // "x{0}y" and can go to string.Format.
            cloudUrlPattern = r.Replace(cloudUrlPattern, "{$1}");
            // The repository name fills placeholder 0, and a fixed path suffix is appended. For
            // example, pattern "x${0}y" with repoName "Sales" gives "xSalesy" plus the suffix. A
            // placeholder numbered 1 or higher, or a stray literal brace, makes string.Format
            // throw FormatException, which is standardized.
            laserAppConfig.Configuration.Path.ObnevioWebAccessURL = string.Format(cloudUrlPattern, repoName) + "obnevio/";
          }
          // In cloud mode, application logging is forced on, whatever the client sent.
          laserAppConfig.Configuration.Features.EnableApplicationLogging = "true";
          // The notification level is likewise fixed at "Information" in cloud mode.
          laserAppConfig.Configuration.Features.NotificationLevel = "Information";
        }

        // Stores the possibly changed configuration and returns what the handler reports as
        // stored.
        return repoOptionHandler.StoreLaserAppConfigure(laserAppConfig);
      }
      catch (Exception ex)
      {
        throw ErrorHandler.Standardize(ex);
      }
    }

    /// <summary>
    /// Adjusts the submitted configuration before storing it, forcing logging and the notification
    /// level, and in cloud mode filling a default sender name. It returns the stored configuration.
    /// </summary>
    [WAWebMethod]
    public WebDocuSignConfigure SetDocuSignConfigure(string repoName, WebDocuSignConfigure docuSignConfig)
    {
      CallTracer.GetCallTracer().TraceMethod((object)null, "SetDocuSignConfigure", "c:\\agent\\15338\\s\\Source\\WebAccessServices\\HttpHandlers\\MetadataManagementService.cs", 2450);
      try
      {
        WARepository repositoryHelper = ConnectionManager.GetRepositoryHelper(this.context.Session, repoName);
        // Logging is forced on in cloud mode, or when error notifications are enabled. The
        // comparison is an exact, case-sensitive match on the string "true", so "True" or "1" does
        // not count. Otherwise the client's logging value is kept.
        if (OperationMode.Mode == Obnevio.WebAccess.Common.Util.Mode.Cloud || docuSignConfig.Configuration.ErrorNotifications.Enabled == "true")
        {
          docuSignConfig.Configuration.Features.EnableApplicationLogging = "true";
        }
        // Unlike the cloud-only settings above, the notification level is set to "Warning" in
        // every mode.
        docuSignConfig.Configuration.Features.NotificationLevel = "Warning";
        // A default sender user name is filled in only in cloud mode, and only when the client
        // sent a null or empty one. A non-empty value is kept.
        if (OperationMode.Mode == Obnevio.WebAccess.Common.Util.Mode.Cloud && string.IsNullOrEmpty(docuSignConfig.Configuration.ErrorNotifications.EmailUserName))
        {
          docuSignConfig.Configuration.ErrorNotifications.EmailUserName = "donotreply@notifications.example";
        }
        // The handler is created after the changes, and StoreDocuSignConfigure receives the
        // changed object.
        IRepositoryOption repoOptionHandler = MetadataManagementHelper.GetRepositoryOption(repositoryHelper);
        return repoOptionHandler.StoreDocuSignConfigure(docuSignConfig);
      }
      catch (Exception ex)
      {
        throw ErrorHandler.Standardize(ex);
      }
    }

    [WAWebMethod]
    public ImportServiceConfigure SetImportServicesConfigure(string repoName, ImportServiceConfigure importServicesConfig)
    {
      CallTracer.GetCallTracer().TraceMethod((object)null, "SetImportServicesConfigure", "c:\\agent\\15338\\s\\Source\\WebAccessServices\\HttpHandlers\\MetadataManagementService.cs", 2481);
      try
      {
        IRepositoryOption repoOptionHandler = MetadataManagementHelper.GetRepositoryOption(ConnectionManager.GetRepositoryHelper(this.context.Session, repoName));
        // Stored as received, with no cloud changes, unlike the two configuration methods above.
        return repoOptionHandler.StoreImportServiceConfiguration(importServicesConfig);
      }
      catch (Exception ex)
      {
        throw ErrorHandler.Standardize(ex);
      }
    }

    #endregion repository/options

    #region templates/processes
    /// <summary>
    /// Returns the contents of the named external table as a jagged string array, exactly as the
    /// external-table handler builds it.
    /// </summary>
    [WAWebMethod]
    public string[][] GetTableView(string repoName, string extTableName)
    {
      CallTracer.GetCallTracer().TraceMethod((object)null, "GetTableView", "c:\\agent\\15338\\s\\Source\\WebAccessServices\\HttpHandlers\\MetadataManagementService.cs", 2500);
      try
      {
        IExtTable externalTableHandler = MetadataManagementHelper.GetExternalTable(ConnectionManager.GetRepositoryHelper(this.context.Session, repoName));
        return externalTableHandler.GetTableView(extTableName);
      }
      catch (Exception ex)
      {
        throw ErrorHandler.Standardize(ex);
      }
    }

    /// <summary>
    /// Gets the external tables.
    /// </summary>
    [WAWebMethod]
    public WebExtTable[] GetAllExternalTables(string repoName)
    {
      CallTracer.GetCallTracer().TraceMethod((object)null, "GetAllExternalTables", "c:\\agent\\15338\\s\\Source\\WebAccessServices\\HttpHandlers\\MetadataManagementService.cs", 2518);
      try
      {
        IExtTable externalTableHandler = MetadataManagementHelper.GetExternalTable(ConnectionManager.GetRepositoryHelper(this.context.Session, repoName));
        // Lists every external table through the same handler.
        return externalTableHandler.GetAllExtTables();
      }
      catch (Exception ex)
      {
        throw ErrorHandler.Standardize(ex);
      }
    }

    /// <summary>
    /// Creates the external table.
    /// </summary>
    [WAWebMethod]
    public int CreateExternalTable(string repoName, WebExtTable table)
    {
      CallTracer.GetCallTracer().TraceMethod((object)null, "CreateExternalTable", "c:\\agent\\15338\\s\\Source\\WebAccessServices\\HttpHandlers\\MetadataManagementService.cs", 2535);
      try
      {
        IExtTable externalTableHandler = MetadataManagementHelper.GetExternalTable(ConnectionManager.GetRepositoryHelper(this.context.Session, repoName));
        // Returns the integer id the handler reports for the new table.
        return externalTableHandler.CreateExtTable(table);
      }
      catch (Exception ex)
      {
        throw ErrorHandler.Standardize(ex);
      }
    }

    /// <summary>
    /// Remove external tables
    /// </summary>
    /// <param name="ids">The record exerernal table id.</param>
    [WAWebMethod]
    public void RemoveExternalTables(string repoName, int[] ids)
    {
      CallTracer.GetCallTracer().TraceMethod((object)null, "RemoveExternalTables", "c:\\agent\\15338\\s\\Source\\WebAccessServices\\HttpHandlers\\MetadataManagementService.cs", 2551);
      try
      {
        // A null ids array does nothing: no repository is resolved and no error is raised. An
        // empty array is still passed to the handler.
        if (ids != null)
        {
          IExtTable externalTableHandler = MetadataManagementHelper.GetExternalTable(ConnectionManager.GetRepositoryHelper(this.context.Session, repoName));
          externalTableHandler.DeleteExtTables(ids);
        }
      }
      catch (Exception ex)
      {
        throw ErrorHandler.Standardize(ex);
      }
    }

    /// <summary>
    /// Edit the external table
    /// </summary>
    /// <param name="table">external table need to edit</param>
    [WAWebMethod]
    public void EditExternalTable(string repoName, WebExtTable table)
    {
      CallTracer.GetCallTracer().TraceMethod((object)null, "EditExternalTable", "c:\\agent\\15338\\s\\Source\\WebAccessServices\\HttpHandlers\\MetadataManagementService.cs", 2570);
      try
      {
        IExtTable externalTableHandler = MetadataManagementHelper.GetExternalTable(ConnectionManager.GetRepositoryHelper(this.context.Session, repoName));
        // The id to edit is taken from the table object itself, so the client sends the id inside
        // WebExtTable rather than as a separate argument.
        externalTableHandler.EditExtTableById(table.ID, table);
      }
      catch (Exception ex)
      {
        throw ErrorHandler.Standardize(ex);
      }
    }

    /// <summary>
    /// Get how much quota the repository is using.
    /// </summary>
    /// <returns>Size in bytes</returns>
    [WAWebMethod]
    public long CalculateRepositorySize(string repoName)
    {
      CallTracer.GetCallTracer().TraceMethod((object)null, "CalculateRepositorySize", "c:\\agent\\15338\\s\\Source\\WebAccessServices\\HttpHandlers\\MetadataManagementService.cs", 2588);
      try
      {
        // The repository is resolved only to reach its session, which the folder statistics call
        // needs.
        WARepository repo = ConnectionManager.GetRepositoryHelper(this.context.Session, repoName);
        // Statistics are read for the repository root path, and only TotalFileSize is returned, as
        // a long number of bytes.
        return Folder.GetStatistics("\\", repo.Session).TotalFileSize;
      }
      catch (Exception ex)
      {
        throw ErrorHandler.Standardize(ex);
      }
    }

    #endregion templates/processes
  }
}
