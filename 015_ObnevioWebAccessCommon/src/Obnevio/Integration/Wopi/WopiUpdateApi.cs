using Obnevio.RepositoryAccess;
using System;
using System.Collections.Generic;
using System.IO;
using System.Web;
using System.Web.Script.Serialization;

namespace Obnevio.Integration.Wopi
{
  public class WopiUpdateApi
  {
    /// <summary>
    /// While false, every PUT_RELATIVE request is answered with 501.
    /// </summary>
    internal static bool SupportsRelative = false;

    static private void WriteEdoc(HttpRequest request, WopiUtilBase wopiUtil, DocumentInfo document, string mimeType = null)
    {
      // The bufferless stream can be read only once, so each request can write only one document.
      using (Stream inputStream = request.GetBufferlessInputStream())
      {
        using (Stream outputStream = document.WriteEdoc(string.IsNullOrEmpty(mimeType) ? document.MimeType : mimeType, request.ContentLength))
        {
          inputStream.CopyTo(outputStream);

          // Save happens inside the output stream's using block, before it is disposed; Refresh
          // reloads the saved state.
          document.Save();
          document.Refresh();
        }
      }
    }

    static private void PutFile(HttpContext context, WopiUtilBase wopiUtil, DocumentInfo document, string lockToken)
    {
      HttpRequest request = context.Request;
      HttpResponse response = context.Response;
      string currentLockToken;

      // Writing is allowed when the stored lock matches the client's token.
      if (WopiLockApi.HasLockWithToken(wopiUtil, document, lockToken, out currentLockToken))
      {
        // When a file is locked and lock id matches, process the request as usual.
        wopiUtil.LogMessage(request, "WopiHandler: PutFile, has lock");

        WriteEdoc(request, wopiUtil, document);
        response.StatusCode = 200;
      }
      else if (!WopiLockApi.IsLocked(wopiUtil, document) && document.ElecDocumentSize == 0)
      {
        // When a file is not locked and it has zero edoc size, lock the file and update it as usual, then release the lock.
        // When Office was saving a new document, it created an empty file first. If we don't want to leave the empty file out there
        // we need to support PutFile when the file has zero size and no lock.

        wopiUtil.LogMessage(request, "WopiHandler: PutFile, no lock, currently empty");

        lockToken = string.Empty;
        if (WopiLockApi.AcquireLock(wopiUtil, document, lockToken, out currentLockToken))
        {
          wopiUtil.LogMessage(request, "WopiHandler: PutFile, lock acquired");

          try
          {
            document.Refresh();

            WriteEdoc(request, wopiUtil, document);
            response.StatusCode = 200;
          }
          finally
          {
            // The flag passed is whether the request carried any body bytes.
            WopiLockApi.ReleaseLock(wopiUtil, document, request.ContentLength > 0);
            wopiUtil.LogMessage(request, "WopiHandler: PutFile, lock released");
          }
        }
        else
        {
          WopiResponseHandler.GenerateLockMismatchedResponse(context, currentLockToken);
        }
      }
      else
      {
        // If there is a lock and the lock id does not match, return a 409 conflict response along with the actual lock id.
        WopiResponseHandler.GenerateLockMismatchedResponse(context, currentLockToken);
      }

      // to avoid the caching issue that WebDav clients are commonly facing
      WopiFileApi.SetWopiItemVersionHeader(context, wopiUtil, document);
    }

    static private void PutRelativeFile(HttpContext context, WopiUtilBase wopiUtil, DocumentInfo document, string lockToken)
    {
      HttpRequest request = context.Request;
      HttpResponse response = context.Response;

      string conversioinType = request.Headers["X-WOPI-FileConversion"]; //The type of conversion ­requested before storing the file.
      string suggestedTarget = request.Headers["X-WOPI-SuggestedTarget"]; //Unencoded UTF-7 file name extension preceded by a dot. Do not include this en­coded in a URL.
      string relativeTarget = request.Headers["X-WOPI-RelativeTarget"]; //Unencoded UTF-7 file name includ­ing the file extension of the file ­storing a new Office document.

      string currentLockToken;
      bool lockAcquiredByPutRelative = false;
      bool lockMismatched = false;

      try
      {
        // Only the relative target is handled; a missing relative target, or a suggested target
        // alongside it, is answered with 501.
        if (!string.IsNullOrEmpty(suggestedTarget) || string.IsNullOrEmpty(relativeTarget))
        {
          WopiResponseHandler.GenerateNotImplementedResponse(context);
          return;
        }

        if (string.IsNullOrEmpty(lockToken))
        {
          if (!WopiLockApi.IsLocked(wopiUtil, document))
          {
            // If there is no lock on the file specified by the current request, create a new file and acquire a lock on the new file.
            currentLockToken = Guid.NewGuid().ToString();
            // The new GUID is overwritten by the out parameter, so after the call currentLockToken
            // holds whatever token the lock call reports.
            if (WopiLockApi.AcquireLock(wopiUtil, document, currentLockToken, out currentLockToken))
            {
              lockAcquiredByPutRelative = true;
            }
            else
            {
              // if can't acquire lock, treat it like lock mismatch
              lockMismatched = true;
            }
          }
          else
          {
            // If there is a lock and the client did not specify the lock token, fail with 409 conflict along with the actual lock id. 
            if (!WopiLockApi.GetCurrentLockToken(wopiUtil, document, out currentLockToken) ||
                !WopiLockApi.HasLockWithToken(wopiUtil, document, currentLockToken, out currentLockToken))
            {
              lockMismatched = true;
            }
          }
        }
        else
        {
          // If there is a lock and the client specifies it with the request, and the current lock matches the lock id in the request, 
          // process the request as usual. If the lock does not match the lock id, return a 409 conflict along with the actual lock id.
          lockMismatched = !WopiLockApi.HasLockWithToken(wopiUtil, document, lockToken, out currentLockToken);
        }

        // Every conflict path returns here with the current lock token in the header.
        if (lockMismatched)
        {
          WopiResponseHandler.GenerateLockMismatchedResponse(context, currentLockToken);
          return;
        }

        if (string.IsNullOrEmpty(conversioinType))
        {
          string strOverwriteRelativeTarget = request.Headers["X-WOPI-OverwriteRelativeTarget"];
          // Overwrite is enabled only by a case-insensitive "true".
          bool overwriteTargetFile = !string.IsNullOrEmpty(strOverwriteRelativeTarget) && string.Equals(strOverwriteRelativeTarget, "true", StringComparison.OrdinalIgnoreCase);

          string targetName = relativeTarget;
          string name = targetName;
          DocumentInfo sourceDocument = wopiUtil.EntryOperation.GetDocumentInfo(document.Id);
          string mimeType = sourceDocument.MimeType;

          if (!wopiUtil.UserAttribute.RetainEdocFileExtensions)
          {
            // Strips the extension, e.g. "Report.docx" becomes "Report", when the user does not
            // keep extensions on documents.
            name = name.Substring(0, name.Length - System.IO.Path.GetExtension(name).Length);
          }

          EntryNameOption nameOption = EntryNameOption.Fail;
          try
          {
            string path = sourceDocument.Path;
            // Replaces the source name at the end of its path with the new name, placing the copy
            // in the same folder.
            string newPath = path.Substring(0, path.Length - sourceDocument.Name.Length) + name;

            Obnevio.WebAccess.Common.WARepository repo = wopiUtil.Connection.GetRepository();
            EntryInfo otherEntryInfo = Entry.TryGetEntryInfo(newPath, repo.Session);

            int newDocId;
            string FinalEntryName = null;
            if (overwriteTargetFile && otherEntryInfo != null && otherEntryInfo.EntryType == EntryType.Document)
            {
              // overwrite with new edoc
              newDocId = otherEntryInfo.Id;
            }
            else
              newDocId = wopiUtil.EntryOperation.CopyAsNewDocument(document, name, 0, nameOption, out FinalEntryName);

            // A non-positive id means no copy was created, and the client is offered the name the
            // repository would use instead.
            if (newDocId <= 0)
            {
              if (!lockAcquiredByPutRelative)
              {
                WopiResponseHandler.GenerateLockMismatchedResponse(context, currentLockToken);
              }

              WopiResponseHandler.GenerateTargetFileAlreadyExistsResponse(context, FinalEntryName + (wopiUtil.UserAttribute.RetainEdocFileExtensions ? "" : System.IO.Path.GetExtension(targetName)));
            }
            else
            {
              DocumentInfo newDocument = wopiUtil.EntryOperation.GetDocumentInfo(newDocId);

              // copy edoc
              WriteEdoc(request, wopiUtil, newDocument, mimeType);

              // return
              Dictionary<string, string> responseData = new Dictionary<string, string>();

              string repositoryName = repo.Name;
              responseData["Name"] = targetName;
              responseData["Url"] = WopiUrl.GetWopiServerUrl(context, wopiUtil, repositoryName, newDocId, 0);

              response.Write(new JavaScriptSerializer().Serialize(responseData));

              response.ContentType = "application/json";
              response.StatusCode = 200;
            }
          }
          catch (ObnevioRepositoryException ex)
          {
            // Code 9019 is answered as 400; other repository errors propagate to the handler's
            // catch block.
            if (ex.ErrorCode == 9019)
            {
              // invalid name
              WopiResponseHandler.GenerateBadRequestResponse(context);
            }
            else
              throw;

            return;
          }

        }
        else
        {
          // unsupported file conversion
          WopiResponseHandler.GenerateNotImplementedResponse(context);
        }
      }
      finally
      {
        // Only a lock this method took itself is released; a client-held lock is left in place.
        if (lockAcquiredByPutRelative)
        {
          WopiLockApi.ReleaseLock(wopiUtil, document, false);
        }
      }
    }

    internal static void Process(HttpContext context, WopiUtilBase wopiUtil, int docId, WopiUpdateOperation op)
    {
      HttpRequest request = context.Request;
      HttpResponse response = context.Response;
      string lockToken = request.Headers["X-WOPI-Lock"];

      DocumentInfo document = wopiUtil.EntryOperation.GetDocumentInfo(docId);

      switch (op)
      {
        case WopiUpdateOperation.PUT:
          PutFile(context, wopiUtil, document, lockToken);
          break;
        case WopiUpdateOperation.PUT_RELATIVE:
          if (SupportsRelative)
            PutRelativeFile(context, wopiUtil, document, lockToken);
          else
            WopiResponseHandler.GenerateNotImplementedResponse(context);
          break;
        default:
          WopiResponseHandler.GenerateNotImplementedResponse(context);
          break;
      }
    }
  }
}
