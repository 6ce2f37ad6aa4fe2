using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using LFSO91Lib;

namespace Obnevio.WebAccess.Common.Util
{
    /// <summary>
    /// What the metadata, versioning and delete code keeps per web app session: its background
    /// operations by token.
    /// </summary>
    public partial class WebAccessSession
    {
        private readonly ConcurrentDictionary<string, AsynchronousBaseClass> m_asynchronousOperations =
            new ConcurrentDictionary<string, AsynchronousBaseClass>(StringComparer.Ordinal);

        /// <summary>Binds a background operation to the session, so that its result can be asked for by its token.</summary>
        public void AddAsynchronousOperation(AsynchronousBaseClass operation)
        {
            m_asynchronousOperations[operation.Token] = operation;
        }

        /// <summary>The session's background operation with that token, or null.</summary>
        public AsynchronousBaseClass GetAsynchronousOperation(string token)
        {
            AsynchronousBaseClass operation;
            return token != null && m_asynchronousOperations.TryGetValue(token, out operation) ? operation : null;
        }

        /// <summary>The web app session with that ASP.NET session id, or null when it has ended.</summary>
        public static WebAccessSession GetSessionObject(string sessionId)
        {
            WebAccessSession waSession;
            return sessionId != null && s_sessions.TryGetValue(sessionId, out waSession) ? waSession : null;
        }

        /// <summary>Makes the repository connection read these entries again the next time they are used.</summary>
        public void RefreshCachedEntriesIfOpened(string repositoryName, int[] entryIds)
        {
            WARepository repo = ConnectionManager.GetRepositoryByName(repositoryName);
            if (repo != null)
            {
                repo.RefreshCachedEntriesIfOpened(entryIds);
            }
        }
    
        /// <summary>The signed-in repository connection of an older-API database.</summary>
        private WARepository RepositoryOf(LFDatabase db)
        {
            return ConnectionManager.GetRepositoryByName(db.Name, false);
        }

        /// <summary>What the user may do with each of the fields (the repository keeps no field-level rights beyond the field cache's).</summary>
        public Dictionary<int, WAFieldRights> GetWAFieldRightsLFQL(LFDatabase db, int[] fieldIds)
        {
            Dictionary<int, WAFieldRights> rights = new Dictionary<int, WAFieldRights>();
            foreach (int fieldId in fieldIds)
            {
                rights[fieldId] = GetWAFieldRightsLFQL(db, fieldId);
            }
            return rights;
        }

        public WAFieldRights GetWAFieldRightsLFQL(LFDatabase db, int fieldId)
        {
            WARepository repo = RepositoryOf(db);
            Obnevio.RepositoryAccess.FieldRights rights = repo.FieldCache.GetFieldRights(repo.FieldCache.RetrieveTemplateField(repo, fieldId));
            return new WAFieldRights((rights & Obnevio.RepositoryAccess.FieldRights.Read) != 0,
                (rights & Obnevio.RepositoryAccess.FieldRights.Modify) != 0,
                (rights & (Obnevio.RepositoryAccess.FieldRights.Modify | Obnevio.RepositoryAccess.FieldRights.Add)) != 0);
        }

        /// <summary>The definitions of the fields, by id.</summary>
        public Dictionary<int, FieldDefinition> GetFieldDefinitionsLFQL(LFDatabase db, int[] fieldIds)
        {
            Dictionary<int, FieldDefinition> definitions = new Dictionary<int, FieldDefinition>();
            foreach (int fieldId in fieldIds)
            {
                definitions[fieldId] = GetFieldDefinitionsLFQL(db, fieldId);
            }
            return definitions;
        }

        public FieldDefinition GetFieldDefinitionsLFQL(LFDatabase db, int fieldId)
        {
            WARepository repo = RepositoryOf(db);
            return repo.FieldCache.GetFieldDefinition(repo, fieldId);
        }

        /// <summary>A template of the repository by id, as the older API gives it.</summary>
        public LFTemplate RetrieveTemplate(LFDatabase db, int templateId)
        {
            return db.GetTemplateByID(templateId);
        }

        public bool RetreiveTemplateHasFieldByName(LFDatabase db, int templateId, string fieldName)
        {
            foreach (LFTemplateField field in RetrieveTemplate(db, templateId))
            {
                if (string.Equals(field.Name, fieldName, StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>Whether a field of the template takes its list of values from a form logic rule.</summary>
        public bool RetreiveTemplateHasDynamicRule(LFDatabase db, int templateId)
        {
            return RetrieveTemplate(db, templateId).GetAllFieldFormLogicRules().Count > 0;
        }

        /// <summary>A template field of the repository by id, or null when the repository has no such field.</summary>
        public LFTemplateField RetrieveTemplateField(LFDatabase db, int fieldId)
        {
            try
            {
                return db.GetTemplateFieldByID(fieldId);
            }
            catch (Exception)
            {
                return null;
            }
        }
}
}
