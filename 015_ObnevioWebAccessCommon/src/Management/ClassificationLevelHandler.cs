using Obnevio.RepositoryAccess;
namespace Obnevio.WebAccess.Common.Management
{
    /// <summary>
    /// Provides functions to interact with Classification.
    /// </summary>
    internal class ClassificationLevelHandler : Management.IClassificationLevel
    {
        private WARepository m_repo;

        internal ClassificationLevelHandler(WARepository repo)
        {
            m_repo = repo;
        }

        /// <summary>
        /// Gets a single classification.
        /// </summary>
        /// <param name="level">Classification level number.</param>
        /// <returns>Specified classification.</returns>
        public WebClassificationLevel GetClassificationLevel(int level)
        {
            WebClassificationLevel webLevelSingle = new WebClassificationLevel();
            ClassificationLevelInfo levelSingle = ClassificationLevel.GetInfo(level, m_repo.Session);
            webLevelSingle.Name = levelSingle.Name;
            // ID and LevelNumber both take the level number, because the level number is what
            // identifies a level.
            webLevelSingle.ID = levelSingle.LevelNumber;
            webLevelSingle.LevelNumber = levelSingle.LevelNumber;
            webLevelSingle.Description = levelSingle.Description;
            return webLevelSingle;
        }

        /// <summary>
        /// Gets an array of all classifications.
        /// </summary>
        /// <returns>An array based object containing all classifications.</returns>
        public WebClassificationLevel[] GetAllClassificationLevels()
        {
            // Each level from the repository enumeration becomes one web object, in the order the
            // enumeration returns them.
            System.Collections.Generic.List<WebClassificationLevel> filenameParameters = new System.Collections.Generic.List<WebClassificationLevel>();
            foreach (ClassificationLevelInfo levelInfo in ClassificationLevel.Enum(m_repo.Session))
            {
                WebClassificationLevel level = new WebClassificationLevel();
                level.Name = levelInfo.Name;
                level.ID = levelInfo.LevelNumber;
                level.LevelNumber = levelInfo.LevelNumber;
                level.Description = levelInfo.Description;
                filenameParameters.Add(level);
            }
            return filenameParameters.ToArray();
        }

        /// <summary>
        /// Edits a classification.
        /// </summary>
        /// <param name="webLevel">Classification object to edit.</param>
        public void EditClassificationLevel(WebClassificationLevel webLevel)
        {
            // The existing level is loaded first so that only its name and description change; the
            // level number the client sends only selects which level to edit.
            ClassificationLevelInfo level = ClassificationLevel.GetInfo(webLevel.LevelNumber, m_repo.Session);
            level.Name = webLevel.Name;
            level.Description = webLevel.Description;
            level.Save();
        }

        /// <summary>
        /// Create a Classification.
        /// </summary>
        /// <param name="webLevel">Classification object to create.</param>
        public void CreateClassificationLevel(WebClassificationLevel webLevel)
        {
            // A new level has to be bound to the session before Save, since it is not loaded
            // through the repository.
            ClassificationLevelInfo level = new ClassificationLevelInfo();
            level.Session = m_repo.Session;
            level.Name = webLevel.Name;
            level.Description = webLevel.Description;
            // The level number comes from the client as given; if it is already in use, the
            // outcome depends on Save.
            level.LevelNumber = webLevel.LevelNumber;
            level.Save();
        }

        /// <summary>
        /// Delete classifications.
        /// </summary>
        /// <param name="levels">Classification levels to delete.</param>
        public void DeleteClassificationLevels(int[] levels)
        {
            // Levels are deleted in the order given. If one delete throws, the levels before it
            // have already been deleted.
            foreach (int i in levels)
            {
                ClassificationLevel.Delete(i, m_repo.Session);
            }
        }

        /// <summary>
        /// Checks to see if the current user has the correct permissions to use any part of the classification function. This includes viewing and editing.
        /// </summary>
        public bool HasClassificationLevelsPrivilege()
        {
            // This is true when the user holds any of the classification level rights, so passing
            // this check does not show that the user is allowed to edit.
            return m_repo.SessionAdapter.HasAnyPrivileges(Privileges.ClassificationLevelsObjectTypeRights);
        }
    }
}
