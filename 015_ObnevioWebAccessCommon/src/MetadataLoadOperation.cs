using System.Collections.Generic;
using System.Web;
using Obnevio.RepositoryAccess;
using Obnevio.WebAccess.Common.Util;

namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// A background load of the metadata of entries for the metadata service: one summary an
    /// entry (of its version, where the parameters give one), in the order of the entries.
    /// </summary>
    public class MetadataLoadOperation : AsynchronousBaseClass
    {
        private readonly WARepository m_repo;
        private readonly MetadataLoadParameters m_parameters;
        private readonly HttpContext m_context;
        private readonly List<PartialMetadataInfo> m_loaded = new List<PartialMetadataInfo>();

        public MetadataLoadOperation(WARepository repo, MetadataLoadParameters parameters)
            : base(Obnevio.WebAccess.Common.Util.Token.NewToken().ToString(), WebAccessSession.GetSessionObject(repo.ASPSessionID))
        {
            m_repo = repo;
            m_parameters = parameters;
            // The summaries read the browser session of the request that started the load.
            m_context = HttpContext.Current;
            m_mainRoutineResult = new MetadataLoadResult(this);
        }

        protected override void MainRoutine()
        {
            HttpContext.Current = m_context;
            ISessionLocale locale = m_repo.SessionAdapter.GetSessionLocale();
            int[] entries = m_parameters.Entries ?? new int[0];
            for (int i = 0; i < entries.Length; i++)
            {
                if (WATaskManager.IsTaskCanceled(m_repo, Obnevio.WebAccess.Common.Util.Token.Parse(Token)))
                {
                    return;
                }
                EntryInfo entry = m_repo.OpenEntries.GetEntry(entries[i], OpenOption.ReadWrite);
                int version = m_parameters.Versions != null && i < m_parameters.Versions.Length ? m_parameters.Versions[i] : 0;
                SummarizedMetadataWrapper wrapper = version > 0 ? (SummarizedMetadataWrapper)new VersionMetadataWrapper(m_repo, entry, version) : new MetadataWrapper(m_repo, new[] { entry });
                lock (m_loaded)
                {
                    m_loaded.Add(wrapper.SummarizeMetadata(m_parameters.Flags, m_repo, locale));
                }
                m_mainRoutineResult.Result = Loaded;
                m_mainRoutineResult.PercentComplete = (i + 1) * 100 / entries.Length;
            }
            m_mainRoutineResult.PercentComplete = 100;
        }

        /// <summary>The summaries loaded so far.</summary>
        public PartialMetadataInfo[] Loaded
        {
            get
            {
                lock (m_loaded)
                {
                    return m_loaded.ToArray();
                }
            }
        }

        private class MetadataLoadResult : AsynchronousBaseClassResult
        {
            public MetadataLoadResult(MetadataLoadOperation operation) : base(operation)
            {
                Result = new PartialMetadataInfo[0];
            }
        }
    }
}
