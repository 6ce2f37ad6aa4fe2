using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using LFSO91Lib;
using System.Web;
using System.DirectoryServices;
using System.DirectoryServices.ActiveDirectory;
using Obnevio.WebAccess.Resources;

namespace Obnevio.WebAccess.Common
{

    /// <summary>
    /// This class is used to keep track of changes made on the Acl view. 
    /// </summary>
    public class TrusteeACEChange : IEquatable<TrusteeACEChange>
    {

        /// <summary>
        /// A case sensitive representation of a trustee
        /// </summary>
        public string Trustee;

        /// <summary>
        /// This is the pre-operation scope of this ACE.
        /// </summary>
        public EntryAce_Scope Scope;

        /// <summary>
        /// This is the post-operation scope of the ACE.
        /// It is only valid if ScopeChanged is true.
        /// </summary>
        public EntryAce_Scope NewScope;

        /// <summary>
        /// This is the new ACE to be applied.
        /// It may only be null iff IsNew is false.
        /// (i.e a new ACE must be specified to be saved).
        /// </summary>
        public LFAccessControlEntry ACE;

        /// <summary>
        /// This is true iff ACE is newly created ACE.
        /// </summary>
        public bool IsNew;

        /// <summary>
        /// This is true iff scope has been changed. 
        /// If true, then NewScope should be used.
        /// </summary>
        public bool ScopeChanged;

        /// <summary>
        /// Used when the scope of an ACE is to be changed but the ACE itself
        /// does not change.
        /// </summary>
        /// <param name="trustee">case sensitive representation of a trustee</param>
        /// <param name="scope">pre-operation scope of this ACE</param>
        public TrusteeACEChange(string trustee, EntryAce_Scope scope)
        {
            this.Trustee = trustee;
            this.Scope = scope;
            this.ScopeChanged = false;
            this.NewScope = scope;
            this.ACE = null;
            this.IsNew = false;
        }

        /// <summary>
        /// Used when an ACE is to be changed. 
        /// If the scope changes, it will be reflected in ace.
        /// </summary>
        /// <param name="trustee">case sensitive representation of a trustee</param>
        /// <param name="scope">pre-operation scope of this ACE</param>
        /// <param name="ace">post-operation ACE of this scope and trustee</param>
        public TrusteeACEChange(string trustee, EntryAce_Scope scope, LFAccessControlEntry ace)
        {
            this.Trustee = trustee;
            this.Scope = scope;
            this.ScopeChanged = false;
            this.NewScope = scope;
            this.ACE = ace;
            this.IsNew = false;
        }

        /// <summary>
        /// Use this to check whether two ACEChanges represent the same ACE, irregardless
        /// of actual changes made.
        /// </summary>
        /// <param name="other"></param>
        /// <returns></returns>
        public bool Equals(TrusteeACEChange other)
        {
            // Compares on the post-change scope, so an entry whose scope was moved matches a
            // lookup on its new scope, not its old one.
            EntryAce_Scope thisCompScope = this.ScopeChanged ? this.NewScope : this.Scope;
            EntryAce_Scope otherCompScope = other.ScopeChanged ? other.NewScope : other.Scope;

            // Trustee names are compared case-sensitively, and the ACE itself plays no part in
            // equality.
            return this.Trustee == other.Trustee
                && thisCompScope == otherCompScope;
        }
        

    }

    /// <summary>
    /// This class is meant to hold an entire set of ACL changes 
    /// at once. The full list of changed can yield the ACL that must
    /// be applied to the entry via the following implicit operations:
    ///  1. Delete all existing ACEs
    ///  2. Add all items in modifiedTrustees
    /// 
    /// </summary>
    public class AccessRightsChanges
    {
        /// <summary>
        /// Pending deletions and pending edits or additions are kept apart; List.Contains and
        /// List.Remove use Equals, so matching is by trustee and effective scope.
        /// </summary>
        List<TrusteeACEChange> DeletedTrustees;
        List<TrusteeACEChange> ModifiedTrustees;

        /// <summary>
        /// public constructor should initialize Trustee lists
        /// </summary>
        public AccessRightsChanges(WARepository repo)
            : this()
        {
            RepositoryName = repo.Name;
        }

        public AccessRightsChanges()
        {
            DeletedTrustees = new List<TrusteeACEChange>();
            ModifiedTrustees = new List<TrusteeACEChange>();
            // -1 means no entry is bound to this change set yet.
            EntryID = -1;
            RepositoryName = "";
        }

        /// <summary>
        /// attempts to clear changes made to entry's ACL
        /// </summary>
        /// <returns>success</returns>
        public bool Clear()
        {
            // Always succeeds; the bool return is fixed at true.
            DeletedTrustees.Clear();
            ModifiedTrustees.Clear();
            EntryID = -1;
            RepositoryName = "";
            return true;
        }

        #region Check methods

        /// <summary>
        /// Used to check whether the trustee has been deleted
        /// </summary>
        /// <param name="trustee"></param>
        /// <param name="scope"></param>
        /// <returns></returns>
        public bool isDeleted(string trustee, EntryAce_Scope scope)
        {
            // The probe has ScopeChanged false, so it matches records whose effective scope equals
            // this scope.
            TrusteeACEChange target = new TrusteeACEChange(trustee, scope);
            return DeletedTrustees.Contains(target);
        }

        /// <summary>
        /// Used to check whether the trustee has been modified
        /// </summary>
        /// <param name="trustee"></param>
        /// <param name="scope"></param>
        /// <returns></returns>
        public bool isModified(string trustee, EntryAce_Scope scope)
        {
            TrusteeACEChange target = new TrusteeACEChange(trustee, scope);
            return ModifiedTrustees.Contains(target);
        }

        /// <summary>
        /// Gets new scope value or else returns the same.
        /// </summary>
        /// <param name="trustee"></param>
        /// <param name="scope"></param>
        /// <returns></returns>
        public EntryAce_Scope getModifiedScope(string trustee, EntryAce_Scope scope)
        {
            TrusteeACEChange target = new TrusteeACEChange(trustee, scope);
            foreach (TrusteeACEChange tac in ModifiedTrustees)
            {
                if (tac.Equals(target))
                {
                    return (tac.ScopeChanged ? tac.NewScope : tac.Scope);
                }
            }
            // Callers should check isModified first, because a pair that is not listed throws
            // instead of returning the scope given.
            throw new IndexOutOfRangeException(StringTable.GetString("TRUSTEE_AND_SCOPE_WERE_NOT_FOUND_IN_THE_LIST_ERROR"));
        }

        /// <summary>
        /// Gets new ACL
        /// </summary>
        /// <param name="trustee"></param>
        /// <param name="scope"></param>
        /// <returns></returns>
        public LFAccessControlEntry getModifiedACE(string trustee, EntryAce_Scope scope)
        {
            TrusteeACEChange target = new TrusteeACEChange(trustee, scope);
            foreach (TrusteeACEChange tac in ModifiedTrustees)
            {
                if (tac.Equals(target))
                {
                    return tac.ACE;
                }
            }

            // Second try with a lower-cased trustee name, so a change stored in lower case is
            // still found when the lookup uses different case.
            target.Trustee = target.Trustee.ToLower();
            foreach (TrusteeACEChange tac in ModifiedTrustees)
            {
                if (tac.Equals(target))
                {
                    return tac.ACE;
                }
            }
            return null;
        }

        #endregion

        #region Get Methods

        /// <summary>
        /// gets modified ACE's
        /// </summary>
        /// <returns></returns>
        public ICollection<TrusteeACEChange> getModifiedEntries()
        {
            List<TrusteeACEChange> list = new List<TrusteeACEChange>();
            foreach (TrusteeACEChange tac in ModifiedTrustees)
            {
                // Modified and added entries share one list and are told apart only by IsNew.
                if (tac.IsNew == false)
                {
                    list.Add(tac);
                }
            }
            return list;
        }

        /// <summary>
        /// gets added ace's
        /// </summary>
        /// <returns></returns>
        public ICollection<TrusteeACEChange> getAddedEntries()
        {
            List<TrusteeACEChange> list = new List<TrusteeACEChange>();
            foreach (TrusteeACEChange tac in ModifiedTrustees)
            {
                if (tac.IsNew == true)
                {
                    list.Add(tac);
                }
            }
            return list;
        }

        /// <summary>
        /// gets AccessListEntryItems of all the new ace's
        /// </summary>
        /// <returns></returns>
        public ICollection<AccessListEntryItem> getAddedAccessListItems()
        {
            List<AccessListEntryItem> list = new List<AccessListEntryItem>();
            foreach (TrusteeACEChange tac in ModifiedTrustees)
            {
                if (tac.IsNew == true)
                {
                    // Added entries always carry an ACE, so the cast is not guarded against a null
                    // ACE.
                    ILFSecurableTrustee trustee = (ILFSecurableTrustee)((ILFAccessControlEntry)tac.ACE).Trustee;
                    string name = trustee.Name;
                    if(trustee.TrusteeType == Trustee_Type.LTT_GROUP)
                    {
                        // The group Everyone gets a leading backslash, so "everyone" and
                        // "Everyone" both show as "\EVERYONE".
                        name = name.ToUpper().Equals("EVERYONE") ? @"\EVERYONE" : name;
                    }

                    AccessListEntryItem item = new AccessListEntryItem(
                        name,
                        ((ILFAccessControlEntry)tac.ACE).TrusteeType.ToString("g"), // toString("g") gets the friendly trustee type string.
                        trustee.IsUser,
                        StringTable.GetString("NOT_INHERITED"),
                        tac.NewScope.ToString("d"),
                        this.getUniqueValue(tac.ACE),
                        false
                        );

                    list.Add(item);
                }
            }

            return list;
        }

        #endregion

        #region Modification Methods

        /// <summary>
        /// Used when an ACE really must be deleted. 
        /// The browser will send over false or ignore new ACEs which must not be saved
        /// </summary>
        /// <param name="trustee"></param>
        /// <param name="scope"></param>
        /// <returns></returns>
        public bool DeleteACE(string trustee, EntryAce_Scope scope)
        {
            TrusteeACEChange target = new TrusteeACEChange(trustee, scope);
            // A deleted pair is removed from pending edits first, so the save can never both
            // change and delete it.
            ModifiedTrustees.Remove(target);
            // Remove before Add keeps one deletion record per trustee and scope even when
            // DeleteACE is called twice.
            this.DeletedTrustees.Remove(target);
            this.DeletedTrustees.Add(target);
            return true;
        }

        /// <summary>
        /// Used when only the scope of an ACE is changed.
        /// </summary>
        /// <param name="trustee"></param>
        /// <param name="origScope"></param>
        /// <param name="newScope"></param>
        /// <returns></returns>
        /// <summary>Records that a trustee's access control entry of a scope (newer API) was deleted.</summary>
        public bool DeleteACE(System.Security.Principal.SecurityIdentifier trustee, Obnevio.RepositoryAccess.EntryAccessScope scope)
        {
            return DeleteACE(trustee.Value, (EntryAce_Scope)(int)scope);
        }

        public bool ModifyACEScope(string trustee, EntryAce_Scope origScope, EntryAce_Scope newScope)
        {
            TrusteeACEChange target = new TrusteeACEChange(trustee, origScope, null);

            // A trustee pending deletion keeps that state; scope changes to it are refused.
            if (DeletedTrustees.Contains(target))
            {
                // cannot modify deleted trustee
                return false;
            }
            else if (ModifiedTrustees.Contains(target))
            {
                foreach (TrusteeACEChange tac in ModifiedTrustees)
                {
                    if (tac.Equals(target))
                    {
                        tac.NewScope = newScope;
                        tac.ScopeChanged = true;
                        return true;
                    }
                }

            }
            else
            {
                // No ACE is attached here, so the record means a change of scope only.
                target.NewScope = newScope;
                target.ScopeChanged = true;
                ModifiedTrustees.Add(target);
            }

            return true;
        }

        /// <summary>
        /// Used when ACE item is completely changed
        /// if scope new ACE is different than old scope then
        /// UpdateACEScope in browser is bypassed.
        /// </summary>
        /// <param name="trustee"></param>
        /// <param name="scope"></param>
        /// <param name="ace"></param>
        /// <returns></returns>
        public bool ModifyACE(string trustee, EntryAce_Scope scope, LFAccessControlEntry ace)
        {
            TrusteeACEChange target = new TrusteeACEChange(trustee, scope, ace);
            if (DeletedTrustees.Contains(target))
            {
                // deleted trustees cannot be modified
                return false;
            }
            else
            {
                // Replaces any earlier record for the same trustee and scope with this one, so the
                // last edit wins.
                target.IsNew = ModifiedTrustees.Exists(t => t.Equals(target) && t.IsNew);
                ModifiedTrustees.Remove(target);
                ModifiedTrustees.Add(target);
            }

            return true;
        }

        /// <summary>
        /// Used to add an ACE (due to the addition of a new user or group to the ACL)
        /// </summary>
        /// <param name="trustee"></param>
        /// <param name="scope"></param>
        /// <param name="ace"></param>
        /// <returns></returns>
        public bool AddACE(string trustee, EntryAce_Scope scope, LFAccessControlEntry ace)
        {
            TrusteeACEChange target = new TrusteeACEChange(trustee, scope, ace);
            target.IsNew = true;

            // A pending edit or addition for the same trustee and scope blocks the add and returns
            // false.
            if (ModifiedTrustees.Contains(target))
            {
                return false;
            }

            // Adding clears any earlier deletion of the same pair, so deleting and then adding
            // again keeps the new ACE.
            this.DeletedTrustees.Remove(target);
            // New entries go to the front, so getAddedAccessListItems lists the latest additions
            // first.
            ModifiedTrustees.Insert(0, target);
            return true;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets RepositoryName
        /// </summary>
        public string RepositoryName;

        /// <summary>
        /// Gets or sets EntryID
        /// </summary>
        public int EntryID;

        #endregion

        #region Private Methods

        /// <summary>
        /// This method computes a "unique value" that can be used in the new Access List. 
        /// </summary>
        /// <param name="ace"></param>
        /// <returns></returns>
        private int getUniqueValue(LFAccessControlEntry ace)
        {
            ILFEntry e = (ILFEntry)((ILFAccessControlEntry)ace).Object;
            // Example: a user trustee on entry 42 gives the string "<type> <name> 42".
            // String.GetHashCode can collide and can differ between processes, so the value only
            // tells rows apart within one response.
            string item = string.Format("{0} {1} {2}", ((ILFAccessControlEntry)ace).TrusteeType.ToString(), ((ILFAccessControlEntry)ace).TrusteeName.ToString(), e.ID.ToString());
            return item.GetHashCode();
        }

        #endregion

    }

}
