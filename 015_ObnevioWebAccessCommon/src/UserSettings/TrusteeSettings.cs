using System;
using System.Web.UI;

using LFSO91Lib;
using Obnevio.WebAccess.Common.Util;

namespace Obnevio.WebAccess.Common.UserSettings
{
    /// <summary>
    /// Specialization of the UserSettings object, specifically binded to the trustee level ini.
    /// Exposes functionality to share settings between machines by accessing the repository and building a temporary file to hold the settings
    /// </summary>
    public class TrusteeSettings : UserSettings
    {
        ILFSecurableTrustee m_trustee;
        ILFSecurableTrustee m_EveryoneTrustee;
        ILFDatabase m_database;

        public TrusteeSettings(LFDatabase db)
        {
            // If no session was set beforehand, the current session object is used and kept for
            // later Update calls.
            WebAccessSession session = m_waSession ?? WebAccessSession.GetSessionObject();
            m_waSession = session;
            m_database = db;
            m_trustee = session.CurrentTrustee(db);
            this.initTime = DateTime.Now;
            m_EveryoneTrustee = session.EveryoneTrustee(db);
        }
        public TrusteeSettings(LFDatabase db, WebAccessSession WASession)
        {
            m_waSession = WASession;
            m_database = db;
            m_trustee = WASession.CurrentTrustee(db);
            this.initTime = DateTime.Now;
            m_EveryoneTrustee = WASession.EveryoneTrustee(db);
        }

        public override ILFSecurableTrustee SecurableTrustee
        { get { return m_trustee; } }

        public override ILFSecurableTrustee GetEveryoneTrustee
        { get { return m_EveryoneTrustee; } }

        public override ILFDatabase LFDatabase
        {
            get { return m_database; }
        }

        public override string this[string s]
        {
            get { return GetAttribute(s); }
            set
            {
                SetAttibute(s, value);
                // Each assignment is saved at once unless m_waitToUpdate is set. In that case a
                // later Update call must save the batch.
                if (!m_waitToUpdate) Update();
            }
        }

        /// <summary>
        /// Updates the trustee attributes of the current session. Exceptions are rethrown
        /// unless the trustee has read-only access.
        /// </summary>
        public override void Update()
        {
            WebAccessSession session = m_waSession ?? WebAccessSession.GetSessionObject();
            // Every attribute set held in the session is saved, not only the one for this trustee.
            foreach (LFTrusteeAttributes attributes in session.CurrentUserAttributeMap.Values)
            {
                try
                {
                    // The trustee attribute objects can do an identical update to those managed in the session;
                    // the try block guards against issues with it.
                    attributes.Update();
                }
                catch (Exception)
                {
                    // For read-only trustees a failed save is swallowed and the loop moves on to
                    // the rest. Otherwise the first failure stops the loop and is rethrown.
                    if (!this.m_trustee.ReadOnlyAccess)
                    { throw; }
                }
            }
        }

        public override string AccountName
        {
            get { return m_trustee.Name; }
        }
        public override bool IsObnevioAccount
        {
            get { return m_trustee.TrusteeType == Trustee_Type.Trustee_Type_ObnevioUserAccount; }
        }

        public override Trustee_Type TrusteeType
        {
            get { return m_trustee.TrusteeType; }
        }
    }
}
