/*
 * Keeps one DBDataDescriptor per repository name, each holding that repository's DataFieldManager
 * and EventManager. Instances come only from GetDescriptor, which creates one on first request
 * under a lock and returns the same object after that.
 */
using System;
using System.Collections.Generic;

namespace WebAuditReport.classes
{
    public class DBDataDescriptor
    {

        /// <summary>
        /// Shared across threads and guarded by locking the dictionary itself; entries are added
        /// but never removed.
        /// </summary>
        private static IDictionary<string, DBDataDescriptor> s_descriptors = new Dictionary<string, DBDataDescriptor>();

        public readonly DataFieldManager dfm;
        public readonly EventManager em;
        public readonly string RepositoryName;

        private DBDataDescriptor(string repository)
        {
            this.RepositoryName = repository;
            this.dfm = new DataFieldManager(repository);
            // Built after dfm because the EventManager is constructed from it.
            this.em = new EventManager(this.dfm);
        }

        /// <summary>
        /// Retrieve a singleton instance of DBDataDescriptor for the given repository.
        /// </summary>
        /// <param name="repository">A repository name.</param>
        /// <returns>An instance of DBDataDescriptor.</returns>
        public static DBDataDescriptor GetDescriptor(string repository)
        {
            // A null or empty name throws ArgumentException before the lock is taken.
            if (string.IsNullOrEmpty(repository))
            {
                throw new ArgumentException();
            }
            lock (s_descriptors)
            {
                DBDataDescriptor descriptor;
                if (!s_descriptors.TryGetValue(repository, out descriptor))
                {
                    // Create a new DBDataDescriptor.
                    s_descriptors[repository] = descriptor = new DBDataDescriptor(repository);
                }
                return descriptor;
            }
        }
    }
}
