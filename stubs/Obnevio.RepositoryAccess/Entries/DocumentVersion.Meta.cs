// Stand-in for the repository client SDK: the labels of a kept version.
using System.Collections.Generic;
using System.Linq;
using Obnevio.RepositoryAccess.Store;

namespace Obnevio.RepositoryAccess
{
    public partial class DocumentVersion
    {
        List<string> m_labels;

        string LabelKey { get { return m_document.Id + "/" + m_version.Version; } }

        public IList<string> Labels
        {
            get
            {
                if (m_labels == null)
                {
                    string key = LabelKey;
                    m_labels = m_document.Session.Store.Read(data =>
                    {
                        List<string> l;
                        return data.VersionLabels.TryGetValue(key, out l) ? l.ToList() : new List<string>();
                    });
                }
                return m_labels.AsReadOnly();
            }
        }

        public void ClearLabels()
        {
            m_labels = new List<string>();
        }

        public void AddLabel(string label, LabelConflictStrategy strategy)
        {
            if (m_labels == null)
                m_labels = Labels.ToList();
            m_labels.Add(label);
            m_conflictStrategy = strategy;
        }

        LabelConflictStrategy m_conflictStrategy;

        /// <summary>Writes the version's labels.</summary>
        public void Save()
        {
            if (m_labels == null)
                return;
            string key = LabelKey;
            string prefix = m_document.Id + "/";
            List<string> labels = m_labels.ToList();
            LabelConflictStrategy strategy = m_conflictStrategy;
            m_document.Session.Store.Write(data =>
            {
                foreach (KeyValuePair<string, List<string>> other in data.VersionLabels.Where(kv => kv.Key.StartsWith(prefix) && kv.Key != key).ToList())
                {
                    List<string> clash = other.Value.Intersect(labels).ToList();
                    if (clash.Count == 0 || strategy == LabelConflictStrategy.AllowDuplicates)
                        continue;
                    if (strategy == LabelConflictStrategy.SkipLabel)
                    {
                        labels.RemoveAll(clash.Contains);
                        continue;
                    }
                    if (strategy == LabelConflictStrategy.Fail)
                        throw new ObnevioRepositoryException("The label " + clash[0] + " is used by another version.", 15);
                    other.Value.RemoveAll(clash.Contains);
                }
                data.VersionLabels[key] = labels;
            });
        }
    }
}
