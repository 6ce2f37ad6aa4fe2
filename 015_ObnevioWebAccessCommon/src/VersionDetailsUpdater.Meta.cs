using System;
using System.Linq;
using Obnevio.RepositoryAccess;

namespace Obnevio.WebAccess.Common
{
  public partial class VersionDetailsUpdater
  {
    private readonly DocumentVersion m_repositoryVersion;

    /// <summary>A version of the repository API, whose labels and comment the versioning service changes.</summary>
    public VersionDetailsUpdater(DocumentVersion version)
    {
      m_repositoryVersion = version;
      m_originalLabels = version.Labels.ToArray();
      m_originalComment = version.Comment;
    }

    /// <summary>
    /// Adds the labels the version does not have yet (a label another version holds is refused)
    /// and sets the comment when one is given.
    /// </summary>
    public bool Update(string[] newLabels, string newComment)
    {
      if (newLabels != null)
      {
        foreach (string label in newLabels.Where(l => !string.IsNullOrWhiteSpace(l)).Select(l => l.Trim()))
        {
          if (!m_repositoryVersion.Labels.Contains(label))
          {
            m_repositoryVersion.AddLabel(label, LabelConflictStrategy.Fail);
          }
        }
        m_repositoryVersion.Save();
      }
      if (newComment != null && !string.Equals(m_repositoryVersion.Comment, newComment))
      {
        m_repositoryVersion.Comment = newComment;
      }
      return true;
    }
  }
}
