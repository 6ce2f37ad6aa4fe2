/*
 * Searches an LDAP server profile for users and groups by the start of their common name, and
 * lists the names of a repository's LDAP server profiles. `SearchByString` builds an LDAP filter
 * from an escaped search string and an object-class clause. It reads the results page by page into
 * `LFLDAPListEntry` objects, taking each display name from the first part of the distinguished
 * name. The two `LDAPDataSource` overloads read profile names from two different repository APIs
 * into an `ArrayList`.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Text;
using LFSO91Lib;

namespace Obnevio.WebAccess.Common
{
  /// <summary>
  /// One search result: the entry's distinguished name, its short name, whether the directory typed
  /// it as a user, and the profile that found it.
  /// </summary>
  public class LFLDAPListEntry
  {
    public string DistinguishedName;
    public string Name;
    public bool IsUser;
    public string Profile;
    // the SID the repository gives the account, once looked up
    public string SID;

    public LFLDAPListEntry()
    {
    }
  }

  public class LFLDAPQuery
  {
    private enum SearchMode
    {
      Anywhere,
      StartsWith
    }

    private enum ObjectClass
    {
      User,
      Group,
      Computer
    }

    private string m_ldapProfile = string.Empty;

    /// <summary>
    /// LDAPProfile: Gets and set Ldap profile
    /// </summary>
    public string LDAPProfile
    {
      set { m_ldapProfile = value; }
      get { return m_ldapProfile; }
    }

    /// <summary>
    /// An empty or null search string throws `ArgumentException`. When both `searchUsers` and
    /// `searchGroups` are false, the method returns null rather than an empty list.
    /// </summary>
    public List<LFLDAPListEntry> SearchByString(LFDatabase db, string profileName, bool searchUsers, bool searchGroups, string searchString)
    {
      if (string.IsNullOrEmpty(searchString))
        throw new ArgumentException(Obnevio.WebAccess.Resources.StringTable.GetString("SEARCH_STRING_MAY_NOT_BE_EMPTY"));

      LFLDAPServerProfile profile = db.GetLDAPServerProfileByName(profileName);
      LFDirectorySearcher dirSearcher = profile.GetDirectorySearcher();
      
      List<LFLDAPListEntry> retList = new List<LFLDAPListEntry>(); // return list
      string objClassProperty;
      string clsGroupFilter = "(objectClass=group)";
      string clsUserFilter = "(objectClass=user)";
      if (searchGroups && searchUsers)
      {
        dirSearcher.SearchFlags = Directory_Search_Flag.LFDS_ENTRY_TYPE_USER | Directory_Search_Flag.LFDS_ENTRY_TYPE_GROUP;
        // With both flags set, the class clause becomes
        // `(|(objectClass=user)(objectClass=group))`.
        objClassProperty = string.Format("(|{0}{1})", clsUserFilter, clsGroupFilter);
      }
      else if (searchUsers || searchGroups)
      {
        dirSearcher.SearchFlags = searchUsers ? Directory_Search_Flag.LFDS_ENTRY_TYPE_USER : Directory_Search_Flag.LFDS_ENTRY_TYPE_GROUP;
        objClassProperty = searchUsers ? clsUserFilter : clsGroupFilter; // can assume searchGroups is true if searchUsers is false
      }
      else
      {
        return null;
      }

      dirSearcher.SearchBase = profile.DistinguishedNameBase; // the LDAP profile can have a distinguished name base
      // Only entries directly under the profile's base are searched, not deeper subtrees.
      dirSearcher.SearchScope = Directory_Search_Scope.LFDS_SCOPE_ONE_LEVEL_DEPTH;
      
      // The trailing `*` makes this a prefix match. For example, "a*b" with users only becomes
      // `(&(CN=a\2ab*)(objectClass=user))`, so a typed `*` is matched literally.
      dirSearcher.SearchFilter = String.Format("(&(CN={0}*){1})", EscapeFilterValue(searchString), objClassProperty);
      dirSearcher.FindAll(1000, true, true);

      // Results arrive in pages, and every page is added until `GetNextPage` returns false.
      while (dirSearcher.GetNextPage())
      {
        ILFCollection searchResults = dirSearcher.SearchResults;
        foreach (LFDirectoryEntry directoryEntry in searchResults)
        {
          LFLDAPListEntry entry = new LFLDAPListEntry();
          string distinguishedName = directoryEntry.DistinguishedName;
          entry.DistinguishedName = distinguishedName;
          entry.Name = GetNameFromDistinguishedName(distinguishedName);
          entry.IsUser = directoryEntry.Type == Directory_Entry_Type.LFLDED_USER;
          entry.Profile = profileName;

          retList.Add(entry);
        }
      }

      return retList;
    }

    /// <summary>
    /// Replaces the LDAP filter special characters (backslash, `*`, parentheses and NUL) with a
    /// backslash and their two-digit hex code, so user text cannot change the filter's structure.
    /// </summary>
    private static string EscapeFilterValue(string value)
    {
      StringBuilder escaped = new StringBuilder(value.Length);
      foreach (char c in value)
      {
        switch (c)
        {
          case '\\': escaped.Append(@"\5c"); break;
          case '*': escaped.Append(@"\2a"); break;
          case '(': escaped.Append(@"\28"); break;
          case ')': escaped.Append(@"\29"); break;
          case '\0': escaped.Append(@"\00"); break;
          default: escaped.Append(c); break;
        }
      }
      return escaped.ToString();
    }

    /// <summary>
    /// Keeps the text before the first comma, then the text after its first `=`. For example,
    /// "CN=Sales,OU=Groups,DC=corp" gives "Sales". A string without `=` is returned as cut at the
    /// comma.
    /// </summary>
    private string GetNameFromDistinguishedName(string dn)
    {
      string retName = dn;
      int seperatorOrEqIndex = dn.IndexOf(",");
      if (seperatorOrEqIndex != -1)
        retName = dn.Substring(0, seperatorOrEqIndex);
      seperatorOrEqIndex = retName.IndexOf("=");
      if (seperatorOrEqIndex != -1)
        return retName.Substring(seperatorOrEqIndex + 1);
      else
        return retName;
    }

    public static ArrayList LDAPDataSource(WARepository repo)
    {
      ArrayList arrList = new ArrayList();
      // The `using` block disposes the profile reader even if enumeration throws.
      using (Obnevio.RepositoryAccess.LdapServerProfileInfoReader reader = Obnevio.RepositoryAccess.LdapServerProfile.EnumLdapServerProfiles(repo.Session))
      {
        foreach (Obnevio.RepositoryAccess.LdapServerProfileInfo ldap in reader)
        {
          arrList.Add(ldap.Name);
        }
      }
      return arrList;
    }

    /// <summary>
    /// Fetches all profile names and places in ArrayList
    /// Returns: ArrayList containing profile names
    /// </summary>
    public static ArrayList LDAPDataSource(LFDatabase db)
    {
      ArrayList arrList = new ArrayList();
      // Any exception ends the loop, and the names collected up to that point are still returned,
      // possibly none.
      try
      {
        ILFCollection ldapList;
        ldapList = db.GetAllLDAPServerProfiles();

        foreach (LFLDAPServerProfile ldap in ldapList)
        {
            string lDAPStr = ldap.Name;
            arrList.Add(lDAPStr);
        }
      }
      catch (Exception ex)
      {
        string error = ex.Message;
      }

      return arrList;
    }
  }
}
