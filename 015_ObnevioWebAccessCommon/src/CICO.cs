/*
 * Checks documents out and in by combining two repository mechanisms: a persistent lock owned by
 * an identity and, for documents under version control, a version check-out. Methods that take a
 * document id open it through repo.OpenEntries with the cached option and shortcuts followed, and
 * several refresh it before reading lock or check-out state. CheckoutDocument takes the lock and
 * then checks out. The check-in methods all funnel into DoCheckinDocument, and
 * UndoCheckoutDocument reverses a check-out, looking up the lock token in a listing when it can't
 * delete the lock directly.
 */
namespace Obnevio.WebAccess.Common
{
  using System;

  using Obnevio.RepositoryAccess;
  using Obnevio.WebAccess;
  using Obnevio.WebAccess.Common.Util;

  public class CICO
  {
    /// <summary>
    /// Takes the persistent lock unless the session user already owns it, then checks out a
    /// versioned document that isn't checked out, putting the comment on both. The result comes
    /// from IsPersistentlyLockedByMe, so a versioned document already checked out by another user
    /// returns false even after the lock step ran.
    /// </summary>
    public static bool CheckoutDocument(WARepository repo, int documentId, string comment)
    {
      if (comment == null) { comment = ""; }
      DocumentInfo doc = (DocumentInfo)repo.OpenEntries.GetEntry(documentId, OpenOption.UseCached, ShortcutOption.FollowShortcut);  // throws various exceptions
      // Entries come from the cache, so this refresh makes the ownership and check-out tests below
      // read current state.
      doc.Refresh(true);

      // get lock --- PersistentLock is owned by UserIdentity
      if (!doc.IsPersistentlyLocked || doc.PersistentLock.Owner != repo.SessionAdapter.UserIdentity)
      {
        // must set comment prior to locking, otherwise the lock comment gets cleared out when we changed the comment later.
        PersistentLock pl = doc.LockPersistently(comment, LockExtent.EntireEntry);
        pl.Save();
      }
      // checkout if under versioning
      if (doc.IsUnderVersionControl && !doc.IsCheckedOut)
      {
        // checkout for ourselves
        doc.CheckOut();
        doc.Comment = comment;
        doc.Save();
      }
      doc.Refresh(true);
      return IsPersistentlyLockedByMe(repo, doc);
    }

    /// <summary>
    /// Returns false when another identity holds the persistent lock, or when another user has the
    /// versioned document checked out. A versioned document checked out by the user gets the
    /// comment on the document and, if locked, on the lock. Any other document gets it on the lock
    /// alone, and a document with no lock is locked by this call.
    /// </summary>
    public static bool ChangeCheckoutComment(WARepository repo, int documentId, string newComment)
    {
      DocumentInfo doc = (DocumentInfo)repo.OpenEntries.GetEntry(documentId, OpenOption.UseCached, ShortcutOption.FollowShortcut);  // throws various exceptions
      PersistentLock pl = doc.PersistentLock;
      if (doc.IsPersistentlyLocked && pl != null && pl.Owner != repo.SessionAdapter.UserIdentity) { return false; }
      if (doc.IsUnderVersionControl && doc.IsCheckedOut)
      {
        if (doc.CheckedOutBy == repo.SessionAdapter.UserIdentity)
        {
          doc.Comment = newComment;
          doc.Save();
          if (doc.IsPersistentlyLocked)
          {
            pl.Comment = newComment;
            pl.Save();
          }
          return true;
        }
        else
        {
          return false;
        }
      }
      else
      {
        if (pl == null)
        {
          pl = doc.LockPersistently(newComment, LockExtent.EntireEntry);
          pl.Save();
        }
        else
        {
          pl.Comment = newComment;
          pl.Save();
        }
        return true;
      }
    }

    /// <summary>
    /// Reports only the persistent lock's comment: a document that is checked out without a lock
    /// yields false and a null comment.
    /// </summary>
    public static bool GetCheckoutComment(WARepository repo, int documentId, out string comment)
    {
      DocumentInfo doc = (DocumentInfo)repo.OpenEntries.GetEntry(documentId, OpenOption.UseCached, ShortcutOption.FollowShortcut); // throws various exceptions
      if (doc.IsPersistentlyLocked)
      {
        comment = doc.PersistentLock.Comment;
        return true;
      }
      else
      {
        comment = null;
        return false;
      }
    }

    public static bool CheckinDocument(WARepository repo, int documentId, int newDocumentId)
    {
      return DoCheckinDocument(repo, documentId, newDocumentId, "", "");
    }

    /// <summary>Checks the document in with a comment, which goes with its new version.</summary>
    public static bool CheckinDocNewVersion(WARepository repo, int documentId, int newDocumentId, string newVersionComment)
    {
      return DoCheckinDocument(repo, documentId, newDocumentId, newVersionComment, "");
    }

    /// <summary>
    /// Checks the document in with a comment and labels; an uploaded file (uploadToken) becomes its
    /// electronic file first, and enableVersionTracking puts a document that is not under version
    /// control under it (checked out), so the check-in keeps the new contents as a version.
    /// </summary>
    public static bool CheckinDocumentEx(WARepository repo, int documentId, int newDocumentId, string comment, string labels, string uploadToken, bool enableVersionTracking)
    {
      DocumentInfo doc = (DocumentInfo)repo.OpenEntries.GetEntry(documentId, OpenOption.UseCached, ShortcutOption.FollowShortcut);
      // The document is checked out as soon as it is put under version control, because
      // DoCheckinDocument checks in only a document the session user has checked out.
      if (enableVersionTracking && !doc.IsUnderVersionControl)
      {
        doc.PutUnderVersionControl();
        doc.CheckOut();
      }
      // The upload replaces the electronic file: the extension is set first, then the bytes are
      // copied into a stream sized from the file length, then the document is saved. The upload is
      // removed only after Save, so it stays on disk if the copy or the save throws.
      if (!string.IsNullOrEmpty(uploadToken))
      {
        Token token = Token.Parse(uploadToken);
        doc.Extension = UploadManager.GetFileExt(token);
        using (System.IO.Stream file = System.IO.File.OpenRead(UploadManager.GetReadOnlyFilePath(token)))
        using (System.IO.Stream edoc = doc.WriteEdoc(UploadManager.GetMimeType(token), file.Length))
        {
          file.CopyTo(edoc);
        }
        doc.Save();
        UploadManager.RemoveFile(token);
      }
      return DoCheckinDocument(repo, documentId, newDocumentId, comment, labels);
    }

    /// <summary>Makes the uploaded file the document's electronic file and checks the document in.</summary>
    public static bool CheckinReplaceEdoc(WARepository repo, int documentId, string uploadManToken)
    {
      return CheckinDocumentEx(repo, documentId, 0, "", "", uploadManToken, false);
    }

    /// <summary>
    /// The document's name, who holds it, since when and with what comment, as the check-out
    /// details dialog shows them: its persistent lock, else its check-out (whose time is not kept);
    /// the name alone when it is neither.
    /// </summary>
    public static string[] GetCheckedOutDetails(WARepository repo, int documentId, string docName)
    {
      DocumentInfo doc = (DocumentInfo)repo.OpenEntries.GetEntry(documentId, OpenOption.UseCached, ShortcutOption.FollowShortcut);
      doc.Refresh(true);
      PersistentLock pl = doc.PersistentLock;
      if (pl != null)
      {
        return new[] { docName, AccountNameCache.Lookup(pl.Owner, repo), DateTimeUtil.GetString(pl.CreationTimestamp, null, repo.SessionAdapter.GetSessionLocale()), pl.Comment };
      }
      return doc.IsCheckedOut ? new[] { docName, AccountNameCache.Lookup(doc.CheckedOutBy, repo), "", doc.Comment } : new[] { docName };
    }

    /// <summary>How many documents the session's user holds persistently locked (checked out).</summary>
    public static int GetNumLockedDocuments(WARepository repo)
    {
      // The listing is filtered to the session user's persistent locks, so its row count is the
      // answer; the using block disposes the listing on return.
      EntryLockListingSettings settings = new EntryLockListingSettings { IdentityReference = repo.SessionAdapter.UserIdentity, PersistentLocksOnly = true };
      using (EntryLockListing listing = EntryLockListing.GetListing(0, settings, repo.Session))
      {
        return listing.RowCount;
      }
    }

    /// <summary>
    /// Each document falls into one case. If it isn't locked, only its check-out is undone. If the
    /// trustee's SID owns the lock, the check-out is undone and then the lock is deleted; if the
    /// lock has a LockToken, the lock is deleted first. Otherwise the token is looked up in a
    /// listing of persistent locks and passed to Entry.Unlock. A failed lookup makes the result
    /// false but the loop goes on; a thrown exception stops it, with earlier documents already
    /// changed.
    /// </summary>
    public static bool UndoCheckoutDocument(WARepository repo, int[] documentIds)
    {
      bool success = true;
      // The listing is fetched lazily, at most once per call, and shared by every document that
      // needs a token lookup.
      EntryLockListing elListing = null;
      foreach (int documentId in documentIds)
      {
        DocumentInfo doc = (DocumentInfo)repo.OpenEntries.GetEntry(documentId, OpenOption.UseCached, ShortcutOption.FollowShortcut);
        doc.Refresh(true);
        PersistentLock pl = doc.PersistentLock;

        // delete any metadata cache
        MetadataSerializer.DeleteDocumentMetadataCache(doc, repo);

        if (doc.IsPersistentlyLocked)
        {
          if (pl.Owner == repo.TrusteeInfo.Sid)
          {
            if (doc.IsCheckedOut)
            {
              doc.Comment = "";
              doc.Save();
              doc.UndoCheckOut();   // throws RepositoryException
            }
            pl.Comment = string.Empty;
            pl.Delete();    // throws RepositoryException
            pl.Save();
          }
          // quick excape, check whether the lock has a LockToken. It would mean we did the lock. 
          else if (!string.IsNullOrEmpty(pl.LockToken))
          {
            pl.Comment = string.Empty;
            pl.Delete();    // throws RepositoryException
            pl.Save();
            if (doc.IsCheckedOut)
            {
              doc.Comment = "";
              doc.Save();
              doc.UndoCheckOut();   // throws RepositoryException
            }
          }
          else
          {
            if (elListing == null)
            {
              EntryLockListingSettings settings = new EntryLockListingSettings();
              settings.IdentityReference = null; // certain version of Obnevio Server doesn't accept identity reference
              settings.PersistentLocksOnly = true;
              settings.SortColumn = PersistentLockColumn.TypeName;
              settings.SortDirection = SortDirection.Ascending;
              elListing = EntryLockListing.GetListing(0, settings, repo.Session);
            }
            // find lock token for the lockopersist
            bool found = false;
            // Rows are indexed from 1 through RowCount inclusive, and only the first row whose
            // EntryId matches is unlocked.
            for (int i = 1; i <= elListing.RowCount; i++)
            {
              EntryLockListingRow tmpRow = elListing.GetRow(i);
              if (tmpRow.EntryId == doc.Id)
              {
                // This lock had no LockToken of its own, so the listing row's token is the one
                // passed to Unlock.
                Entry.Unlock(doc.Id, tmpRow.LockToken, repo.Session);
                if (doc.IsCheckedOut)
                {
                  doc.Comment = "";
                  doc.Save();
                  doc.UndoCheckOut();   // throws RepositoryException
                }
                found = true;
                break;
              }
            }
            // A locked document with no matching row stays locked and makes the whole call return
            // false.
            if (!found) { success = false; }
          }
        }
        else
        {
          if (doc.IsCheckedOut)
          {
            doc.Comment = "";
            doc.Save();
            doc.UndoCheckOut();   // throws RepositoryException
          }
        }
        doc.Refresh(true);
      }
      return success;
    }

    public static bool IsPersistentlyLocked(WARepository repo, int documentId)
    {
      return IsPersistentlyLocked(repo, (DocumentInfo)repo.OpenEntries.GetEntry(documentId, OpenOption.UseCached, ShortcutOption.FollowShortcut));
    }
    public static bool IsPersistentlyLocked(WARepository repo, DocumentInfo doc)
    {
      return doc.IsPersistentlyLocked;
    }
    public static bool IsPersistentlyLockedByMe(WARepository repo, int documentId)
    {
      return IsPersistentlyLockedByMe(repo, (DocumentInfo)repo.OpenEntries.GetEntry(documentId, OpenOption.UseCached, ShortcutOption.FollowShortcut));
    }
    /// <summary>
    /// True only when a lock exists with a non-null LFOwner, is owned by the session user and, for
    /// a versioned document, the user also has the document checked out. A versioned document
    /// locked by the user but checked out by someone else gives false.
    /// </summary>
    public static bool IsPersistentlyLockedByMe(WARepository repo, DocumentInfo doc)
    {
      PersistentLock pl = doc.PersistentLock;
      return pl != null && pl.LFOwner != null && pl.Owner == repo.SessionAdapter.UserIdentity &&
          (!doc.IsUnderVersionControl || doc.CheckedOutBy == repo.SessionAdapter.UserIdentity);
    }

    #region helper methods

    /// <summary>
    /// Checks the document in only when the session user has it checked out. The comment is saved
    /// on the document before CheckIn so it goes with the check-in, and is cleared afterwards. As a
    /// separate step, a persistent lock owned by the user has its cached metadata written back and
    /// is deleted. The result is true when either step ran, so an unversioned document that is only
    /// locked still checks in by releasing its lock.
    /// </summary>
    private static bool DoCheckinDocument(WARepository repo, int documentId, int newDocumentId, string comment, string labels)
    {
      DocumentInfo doc = (DocumentInfo)repo.OpenEntries.GetEntry(documentId, OpenOption.UseCached, ShortcutOption.FollowShortcut);
      if (newDocumentId > 0)
      {
        DocumentInfo newDoc = (DocumentInfo)repo.OpenEntries.GetEntry(newDocumentId, OpenOption.UseCached, ShortcutOption.FollowShortcut);
      }

      bool success = false;
      doc.Refresh(true);
      if (doc.IsCheckedOut && doc.CheckedOutBy == repo.SessionAdapter.UserIdentity)
      {
        if (comment == null) { comment = ""; }
        doc.Comment = comment;
        doc.Save();

        doc.CheckIn(CheckInOptions.None);
        doc.Comment = string.Empty;
        doc.Save();
        success = true;

        if (!string.IsNullOrEmpty(labels))
        {
          // The newest version is taken to be the last history entry. Its labels are replaced by
          // the semicolon-separated list, trimmed and with empty entries dropped: "a; b;;c" gives
          // a, b and c.
          DocumentVersion version = (DocumentVersion)doc.GetVersionHistory()[doc.GetVersionHistory().Length - 1];
          version.ClearLabels();
          string[] arrLabels = labels.Split(';');
          foreach (string itemLabel in arrLabels)
          {
            string cLabel = itemLabel.Trim();
            if (cLabel.Length > 0)
            {
              version.AddLabel(cLabel, LabelConflictStrategy.AllowDuplicates);
            }
          }
          version.Save();
        }

        repo.VersionHistoryCache.ClearDocumentCache(documentId);
      }
      if (doc.IsPersistentlyLocked)
      {
        PersistentLock pl = doc.PersistentLock;
        pl.Refresh(false);
        if (pl != null && pl.Owner == repo.SessionAdapter.UserIdentity)
        {
          // could be setting Fields, Linked Documents, or Links
          if (EntryFieldWrapper.isUsingXMLCache(doc, pl, repo))
          {
            // get the metadata as Xml
            System.Xml.XmlDocument doc_Metadata_Cache = null;
            try
            {
              doc_Metadata_Cache = MetadataSerializer.GetDocumentMetadataCache(doc, repo);
            }
            catch (Exception e)
            {
              Logger.LogInformationalException(e);
            }
            // Set the am values, links, and linked documents
            if (doc_Metadata_Cache != null)
            {
              // This write-back happens while the lock is still held, before the lock is deleted
              // below. A failure reading the cache is only logged and skips the write-back.
              MetadataSerializer.Deserialize(doc_Metadata_Cache, doc, repo);

              // delete any metadata cache
              try
              {
                MetadataSerializer.DeleteDocumentMetadataCache(doc, repo);
              }
              catch (Exception e)
              {
                Logger.LogInformationalException(e);
              }
            }
          }
          pl.Comment = comment;
          pl.Delete();
          pl.Save();
          success = true;
        }
        doc.Refresh(true);
      }
      // The version history cache is cleared again on every path, including when nothing was
      // checked in or unlocked.
      repo.VersionHistoryCache.ClearDocumentCache(documentId);
      return success;
    }

    #endregion
  }
}
