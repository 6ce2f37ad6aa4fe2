/*
 * Holds the clipboard model kept for each repository: a source selection (ClipboardContents), a
 * paste target (ClipboardTarget) and a status snapshot (ClipboardStatus) that adds progress and
 * outcome. The string-taking constructors parse the command name and the "type" key with
 * Enum.Parse. They then pick the concrete ClipboardEntry subclass from that type. An unknown name
 * throws, and a type with no case leaves the items or item null. EntryId lets callers read the key
 * id of any entry without knowing its subclass. SetClipboardTargetResponse reads the stored target
 * and the user's settings to tell the client whether to confirm before pasting.
 */
using System;
using System.Collections.Generic;
using System.Web.SessionState;
using System.Web.Script.Serialization;
using Web.Util;
using Obnevio.WebAccess.Common.Util;

namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// Base record for one clipboard item; lookups go through EntryId rather than id, because the
    /// page subclasses key on docid instead.
    /// </summary>
    public abstract class ClipboardEntry
    {
        //indicates which page in site the clipboard may cross
        public int targetPageIndex;
        public string repository;
        public int id;

        public abstract int EntryId { get; }
    }

    public class EntryClipboardEntry : ClipboardEntry
    {
        public string name;
        public string entryType;
        /// <summary>
        /// Version numbers chosen for a VERSIONS clipboard; the manager's version copy routines
        /// iterate them in this order.
        /// </summary>
        public int[] versions;

        /// <summary>
        /// For entries the key is the entry's own id.
        /// </summary>
        public override int EntryId
        {
            get { return id; }
        }
    }

    public class PageClipboardEntry : ClipboardEntry
    {
        public int docid;
        public int pageid;
        public int version;

        /// <summary>
        /// Page items key on the document id, so the inherited id field is not what lookups use.
        /// </summary>
        public override int EntryId
        {
            get { return docid; }
        }
    }

    /// <summary>
    /// Inherits docid, pageid and version, so EntryId still returns the document id for an
    /// annotation.
    /// </summary>
    public class AnnotationClipboardEntry : PageClipboardEntry
    {
        public int annid;
    }

    public class ClipboardContents
    {
        public ClipboardCommand command;
        /// <summary>
        /// Holds ClipboardEntry subclass instances typed as object; the constructor below leaves it
        /// null for a type with no case.
        /// </summary>
        public object[] items;
        public ClipboardItemType type;

        public ClipboardContents(ClipboardCommand command, object[] items, ClipboardItemType type)
        {
            this.command = command;
            // Array.Clone copies only the array, so later changes to the caller's array do not
            // reach this instance, but the entry objects themselves are shared.
            this.items = items == null ? null : (object[])items.Clone();
            this.type = type;
        }

        public ClipboardContents(String _command, object srcObj)
        {
            // Enum.Parse matches the name case-sensitively and throws ArgumentException for a name
            // that is not in ClipboardCommand.
            command = (ClipboardCommand)Enum.Parse(typeof(ClipboardCommand), _command);
            var jss = new JavaScriptSerializer();
            // srcObj must convert to a dictionary holding "type" and "items" keys; a missing key
            // throws KeyNotFoundException.
            var dyn = jss.ConvertToType<Dictionary<String, object>>(srcObj);
            var typeStr = jss.ConvertToType<String>(dyn["type"]);
            type = (ClipboardItemType)Enum.Parse(typeof(ClipboardItemType), typeStr);

            switch (type)
            {
                // Versions deserialize as entry records. A type with no case leaves items null.
                // The items are converted one by one (Mono's serializer converts no lists of objects).
                case ClipboardItemType.ENTRIES:
                case ClipboardItemType.VERSIONS:
                    items = ConvertItems<EntryClipboardEntry>(jss, dyn["items"]);
                    break;
                case ClipboardItemType.PAGES:
                    items = ConvertItems<PageClipboardEntry>(jss, dyn["items"]);
                    break;
                case ClipboardItemType.ANNOTATIONS:
                    items = ConvertItems<AnnotationClipboardEntry>(jss, dyn["items"]);
                    break;
            }
        }

        /// <summary>
        /// Converts each element of a deserialized list into T and returns them as an array in the
        /// same order; a null list throws when foreach starts.
        /// </summary>
        private static T[] ConvertItems<T>(JavaScriptSerializer jss, object list)
        {
            List<T> items = new List<T>();
            foreach (object item in (System.Collections.IEnumerable)list)
            {
                items.Add(jss.ConvertToType<T>(item));
            }
            return items.ToArray();
        }
    }

    public class ClipboardStatus : ClipboardContents
    {
        /// <summary>
        /// Stored as the integer value of ClipboardState rather than the enum.
        /// </summary>
        public int State;
        public int Percent;
        public string errorMessage;
        /// <summary>
        /// True only for FINISHED; FAILED, ABORTED, IN_PROGRESS and NOT_STARTED all give false.
        /// </summary>
        public bool succeeded;
        public ClipboardTarget target;

        /// <summary>
        /// content is dereferenced before the body runs, so it must not be null; its items array is
        /// cloned again by the base constructor.
        /// </summary>
        public ClipboardStatus(ClipboardContents content, ClipboardState state, int percent, string errorMessage, ClipboardTarget target) : base(content.command, content.items, content.type)
        {
            this.State = (int)state;
            this.Percent = percent;
            this.errorMessage = errorMessage;
            this.succeeded = (state == ClipboardState.FINISHED);
            this.target = target;
        }

        /// <summary>
        /// Parses the source from the raw command and object like the base class, then records the
        /// same status fields as the other constructor.
        /// </summary>
        public ClipboardStatus(String _command, Object srcObj, ClipboardState state, int percent, string errorMessage, ClipboardTarget target) : base(_command, srcObj)
        {
            this.State = (int)state;
            this.Percent = percent;
            this.errorMessage = errorMessage;
            this.succeeded = (state == ClipboardState.FINISHED);
            this.target = target;
        }
    }

    public class ClipboardTarget
    {
        public ClipboardCommand command;
        public ClipboardItemType type;
        /// <summary>
        /// The single target entry; ENTRIES, PAGES and ANNOTATIONS each pick a subclass, and any
        /// other type leaves it null.
        /// </summary>
        public ClipboardEntry item;

        /// <summary>
        /// Parses the target like ClipboardContents parses a source, but reads one "item" instead
        /// of an "items" list.
        /// </summary>
        public ClipboardTarget(String _command, object tgtObj)
        {
            command = (ClipboardCommand)Enum.Parse(typeof(ClipboardCommand), _command);
            var jss = new JavaScriptSerializer();
            var dyn = jss.ConvertToType<Dictionary<String, object>>(tgtObj);
            var typeStr = jss.ConvertToType<String>(dyn["type"]);
            type = (ClipboardItemType)Enum.Parse(typeof(ClipboardItemType), typeStr);

            switch(type)
            {
                case ClipboardItemType.ENTRIES:
                    item = jss.ConvertToType<EntryClipboardEntry>(dyn["item"]);
                    break;
                case ClipboardItemType.PAGES:
                    item = jss.ConvertToType<PageClipboardEntry>(dyn["item"]);
                    break;
                case ClipboardItemType.ANNOTATIONS:
                    item = jss.ConvertToType<AnnotationClipboardEntry>(dyn["item"]);
                    break;
            }
        }
    }

    public class SetClipboardTargetResponse
    {
        public readonly Boolean success;
        public readonly Boolean confirmDialog;

        /// <summary>
        /// Expects a target already stored for the repository with a non-null item, since both are
        /// dereferenced.
        /// </summary>
        public SetClipboardTargetResponse(ClipboardManager clipboardManager, string repository)
        {
            // invoke clipboard's lock
            clipboardManager.GetClipboard(repository);

            var targetItem = clipboardManager.GetClipboardTarget(repository);

            // check if the target is an entry or a page
            var entry = WebAccessSession.GetSessionObject().OpenEntries.OpenEntry(
                repository,
                targetItem.item.EntryId,
                OpenOption.UseCached,
                ShortcutOption.FollowShortcut);

            // A document target uses the page-insert setting; every other entry type uses the
            // move/copy confirmation setting.
            var msgKey = entry.EntryType == LFSO91Lib.EntryType.ETDocument ? "[HIDDENDIALOGS]InsertBeforePage" : "[HIDDENDIALOGS]ConfirmMoveCopy";
            var connMgr = WebAccessSession.GetSessionObject().ConnectionManager;
            var repo = connMgr.GetRepositoryByName(repository);
            var webUserSettings = connMgr.GetUserSettings(repo);
            var msgVal = webUserSettings[msgKey];
            // The dialog is skipped when the setting counts as yes/true/one or equals "6"; for
            // example a value of "6" gives confirmDialog false.
            this.confirmDialog = !(StringUtil.IsYesTrueOrOne(msgVal) || String.Equals(msgVal, "6"));
            this.success = true;
        }
    }

    /// <summary>
    /// Text for the client plus how to show it; error messages carry NONE for the command and both
    /// types.
    /// </summary>
    public class ClipboardPromptMessage
    {
        public string Message;
        public ClipboardMsgType MessageType;
        public ClipboardCommand command;
        public ClipboardItemType srcType;
        public ClipboardItemType tgtType;

        public ClipboardPromptMessage()
        {
        }

        public ClipboardPromptMessage(String Message, ClipboardMsgType MessageType, ClipboardCommand command, ClipboardItemType srcType, ClipboardItemType tgtType)
        {
            this.Message = Message;
            this.MessageType = MessageType;
            this.command = command;
            this.srcType = srcType;
            this.tgtType = tgtType;
        }
    }
}
