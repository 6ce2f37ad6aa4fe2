/*
 * Supplies security group identifiers from a repository session. Group IDs are returned only when
 * the requested security identifier matches the session's own user identity, compared
 * case-insensitively. Every other case returns an empty array.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obnevio.Workflow.BusinessProcess.Security;
using Obnevio.RepositoryAccess;

namespace WebAccessServices.HttpHandlers
{
    public class ObnevioSDK84 : ISecurityGroupProvider
    {
        Session m_session;
        public ObnevioSDK84(Session session)
        {
            this.m_session = session;
        }

        public string[] GetAllGroupIdentifiers(string securityIdentifier, bool isGroup)
        {
            List<string> retVal = new List<string>();

            // A null session or a null identity fails this test and gives the empty result.
            if (m_session != null && m_session.UserIdentity != null && String.Equals(m_session.UserIdentity.ToString(), securityIdentifier, StringComparison.InvariantCultureIgnoreCase))
            {
                foreach (var groupId in m_session.GetGroupIdentities())
                {
                    retVal.Add(groupId.ToString());
                }
            }
            
            return retVal.ToArray();
        }
    }
}
