using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Principal;
using Obnevio.RepositoryAccess;

namespace Obnevio.WebAccess.Common.Management
{
    using Trustee = Obnevio.RepositoryAccess.Trustee;
    using TrusteeType = Obnevio.RepositoryAccess.TrusteeType;
  /// <summary>
  /// Class for handling LFDS User operations.
  /// </summary>
  internal class LFDSUserHandler : TrusteeHandlerWindowsBase
  {
    #region Constructor

    /// <summary>
    /// <para>LFDSUserHandler class constructor</para>
    /// </summary>
    /// <param name="repConn">Opened Repository object</param>
    internal LFDSUserHandler(WARepository repConn) : base(repConn)
    {
    }
    #endregion

    #region Public Methods

    /// <summary>
    /// get a trustee list
    /// </summary>
    /// <returns> a trustee list </returns>
    public override WebTrustee[] GetList()
    {
      var trustees = new List<WebLfdsUser>();

      // Getting all the trustees for LFDS accounts, union the lists and then remove duplicates
      TrusteeInfo[] grantedTrustees;
      TrusteeInfo[] deniedTrustees;
      TrusteeInfo[] securedTrustees;
      // Offset 0 with count -1 is passed for every list. The readers are drained to arrays inside
      // their using blocks because the lists are scanned again for each account after the readers
      // are disposed.
      using (var grantedReader = Obnevio.RepositoryAccess.Trustee.EnumGrantedLfdsAccounts(m_repo.Session, 0, -1))
      {
        grantedTrustees = grantedReader.ToArray();
      }
      using (var deniedReader = Obnevio.RepositoryAccess.Trustee.EnumDeniedLfdsAccounts(m_repo.Session, 0, -1))
      {
        deniedTrustees = deniedReader.ToArray();
      }
      using (var securedReader = Obnevio.RepositoryAccess.Trustee.EnumSecuredLfdsAccounts(m_repo.Session, 0, -1))
      {
        securedTrustees = securedReader.ToArray();
      }
      // Union drops only the entries that TrusteeInfo's own equality treats as equal, so the same
      // SID can still come through more than once; processedList below keeps the first entry for
      // each SID.
      IEnumerable<TrusteeInfo> tmpTrustees = Enumerable.Union(Enumerable.Union(grantedTrustees, deniedTrustees), securedTrustees);

      var processedList = new List<SecurityIdentifier>();
      string directoryEntryName = string.Empty;

      // This using block disposes m_repo.Server when the loop ends, so the server object is not
      // usable afterwards.
      using (m_repo.Server)
      {
        foreach (TrusteeInfo lfdsAcc in tmpTrustees)
        {
          if (lfdsAcc.IsLfdsUser &&
              !processedList.Contains(lfdsAcc.Sid))
          {
            processedList.Add(lfdsAcc.Sid);
            WebAuthenticationType authenticaion;
            // Precedence rule: a SID found in the granted list is Trust even if it also appears in
            // the denied list; denied comes next, and a SID found only in the secured list is
            // Inherit.
            if (grantedTrustees.Any(item => item.Sid.Equals(lfdsAcc.Sid)))
            {
              authenticaion = WebAuthenticationType.Trust;
            }
            else if (deniedTrustees.Any(item => item.Sid.Equals(lfdsAcc.Sid)))
            {
              authenticaion = WebAuthenticationType.Deny;
            }
            else
            {
              authenticaion = WebAuthenticationType.Inherit;
            }

            WebLfdsUser tmpTrustee = new WebLfdsUser
            {
              Name = lfdsAcc.LfdsName,
              ID = lfdsAcc.Sid.Value,
              LfdsOrganization = lfdsAcc.LfdsOrganization,
              AuthenticationType = authenticaion,
              IsLfdsUser = lfdsAcc.IsLfdsUser,
            };

            // Only user accounts get this far because of the IsLfdsUser check above, so the
            // LfdsAdGroup branch is never taken here.
            tmpTrustee.Type = lfdsAcc.IsLfdsUser ? WebTrusteeType.LfdsUser : WebTrusteeType.LfdsGroup;
            tmpTrustee.ReadOnlyAccess = lfdsAcc.ReadOnlyAccess;
            // One extra repository lookup per account, since the named-user status is read through
            // Trustee.GetInfo and not from the enumerated entry.
            tmpTrustee.NamedUserStatus = (WebNamedUserStatus)RepositoryAccess.Trustee.GetInfo(lfdsAcc.Sid, m_repo.Session).NamedUserStatus;
            tmpTrustee.LastLogin = new WebDateTime
            {
              LocaleFormatedTicks = lfdsAcc.LastLogOn.Equals(DateTime.MinValue) ? Resources.StringTable.GetString("NEVER") : ((ILfLocale)m_repo.SessionAdapter.GetSessionLocale()).Format(lfdsAcc.LastLogOn, LocaleFormat.ShortDateTime),
              Ticks = lfdsAcc.LastLogOn.Ticks
            };
            tmpTrustee.LastLogout = new WebDateTime
            {
              LocaleFormatedTicks = lfdsAcc.LastLogOut.Equals(DateTime.MinValue) ? Resources.StringTable.GetString("NEVER") : ((ILfLocale)m_repo.SessionAdapter.GetSessionLocale()).Format(lfdsAcc.LastLogOut, LocaleFormat.ShortDateTime),
              Ticks = lfdsAcc.LastLogOut.Ticks
            };
            tmpTrustee.DirectoryEntryName = directoryEntryName;

            WebLfdsUser newTrustee = tmpTrustee;
            // Runs after NamedUserStatus is set, because the read-only status depends on it;
            // running it earlier would read an unset status.
            newTrustee.ReadOnlyAccess = getReadOnlyStatus(newTrustee);

            trustees.Add(newTrustee);
          }
        }
      }

      return trustees.ToArray();
    } // end function GetList


    /// <summary>
    /// Returns the user's read-only access status.
    /// </summary>
    /// <param name="lfdsAcc">The WebLfdsUser object.</param>
    /// <returns>Whether the user has read-only access.</returns>
    private bool getReadOnlyStatus(WebLfdsUser lfdsAcc)
    {
      // A user with ReadOnly or Restricted named-user status is reported as read-only whatever its
      // ReadOnlyAccess flag says; in every other case the flag is returned unchanged.
      if (lfdsAcc.Type == WebTrusteeType.LfdsUser)
      {
        var status = lfdsAcc.NamedUserStatus;
        if (status == WebNamedUserStatus.ReadOnly || status == WebNamedUserStatus.Restricted)
        {
          return true;
        }
      }
      return lfdsAcc.ReadOnlyAccess;
    }

    /// <summary>
    /// get a trustee type list
    /// </summary>
    /// <returns> a trustee type list </returns>
    public override WebTypeTrustee[] GetTypeList()
    {
      var typelists = new List<WebTypeTrustee>();
      var processedList = new List<SecurityIdentifier>();

      // Those are the trustee in Security->Administration
      foreach (TrusteeInfo lfdsAcc in Obnevio.RepositoryAccess.Trustee.EnumSecuredLfdsAccounts(m_repo.Session, 0, -1))
      {
        if (lfdsAcc.IsLfdsUser &&
            !processedList.Contains(lfdsAcc.Sid))
        {
          processedList.Add(lfdsAcc.Sid);
          typelists.Add(new WebTypeTrustee
          {
            Name = lfdsAcc.LfdsName,
            Sid = lfdsAcc.Sid.Value,
            Type = WebTrusteeType.LfdsUser
          });
        }
      }
      return typelists.ToArray();
    } // end function GetTypeList


    /// <summary>
    /// add account 
    /// </summary>
    /// <param name="info"> the account info </param>
    /// <returns> the add account method name in java file </returns>
    public override string AddAccount(WebTrustee info)
    {
      return this.AddLfdsAccount(info);
    }

    /// <summary>
    /// Build XML string.
    /// </summary>
    /// <param name="ids">Trustee id list.</param>
    /// <returns>XML string.</returns>
    public override string BuildXMLString(string[] ids)
    {
      return this._BuildWindowsAccXMLString(ids, TrusteeType.Lfds_User, m_repo);
    }

    /// <summary>
    /// Add trustee from XML.
    /// </summary>
    /// <param name="strXml">The XML string.</param>
    /// <param name="conflict">Conflict resolution.</param>
    public override void AddXMLItems(string strXml, ConflictResolution conflict)
    {
      // The final true argument is passed through to the shared Windows-account import together
      // with the Lfds_User type.
      this.AddWindowsAccXMLItems(strXml, TrusteeType.Lfds_User, conflict, true);
    }

    #endregion
  } // end class LFDSUserHandler
}
