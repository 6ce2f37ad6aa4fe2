using System;
using System.Collections.Generic;
using System.Linq;
using LFSO91Lib;
using System.Web;
using System.Xml;

namespace Obnevio.WebAccess.Common
{
    public class TagChangeInfo
    {
        public int tagId;
        public bool remove;
        public string notes;
        public bool appliedToAll;
        public bool create;
        public string createName;
        public string createDescription;
        public bool conflicted;
    }

    public class EntryTagUpdater
    {
        private List<TagChangeInfo> _tagChanges;
        private LFDatabase _database;

        public EntryTagUpdater(LFDatabase database, TagChangeInfo[] tagChanges)
        {
            _database = database;
            _tagChanges = new List<TagChangeInfo>(tagChanges);
        }


        /// <summary>
        /// Applies the pending changes to the tag-name-to-notes map only; every non-remove change
        /// overwrites the notes, and removing a tag that is absent does nothing.
        /// </summary>
        private bool UpdateTagsObject(ref MetadataObject metadataObject)
        {
            string tag;
            LFTag entryTag;

            foreach (TagChangeInfo change in this._tagChanges)
            {
                if (change.remove)
                {
                    //remove the tag
                    tag = _database.GetTagByID(change.tagId).Name;

                    //remove the tag from the xml tag collection
                    if (metadataObject.tagValues.ContainsKey(tag))
                    {
                        metadataObject.tagValues.Remove(tag);
                    }
                }
                else
                {
                    //update notes for the tag
                    entryTag = change.create ? _database.GetTagByName(change.createName) : _database.GetTagByID(change.tagId);

                    //update the tag in the xml tag collection
                    metadataObject.tagValues[entryTag.Name] = change.notes;
                }
            }
            return true;
        }

        /// Update the cached XML data -not the entry content, and upload the results to the cache.
        private bool UpdateTagsCache(LFDocument doc)
        {
            MetadataObject metadataObject = null;

            if (MetadataSerializer.MetadataCacheExists(doc))
            {
                //create a new xml doc and get CachedMetaData
                XmlDocument CachedMetaData = new XmlDocument();
                CachedMetaData.Load(MetadataSerializer.GetCacheFilePath(doc));
                metadataObject =
                MetadataSerializer.getMetadataObjectFromXml(CachedMetaData, doc.Database);
            }
            else
            {
                metadataObject = MetadataSerializer.getMetadataObjectFromDoc(doc);
            }


            UpdateTagsObject(ref metadataObject);

            //serialize the xml and put it as the document content
            XmlDocument serializedMetaData = MetadataSerializer.Serialize(metadataObject);
            serializedMetaData.Save(MetadataSerializer.GetCacheFilePath(doc));
            return true;
        }

        public bool UpdateTags(ILFEntry curEntry, bool isFirst)
        {
            bool result = false;

            Logger.LogMessage(Logger.LogLevel.Debug, "Updating tags for entry with ID: {0}", curEntry.ID);

            if (curEntry.EntryType == Entry_Type.ENTRY_TYPE_DOCUMENT)
            {
                LFDocument doc = (LFDocument)curEntry;
                ILFPLockData pLockInfo = doc.PLockData;
                // Tags on a document that this user holds a lock on, and that is not version
                // controlled, go to the cache file, and the entry's tag data is left untouched.
                if (doc.VersionControlInfo != null && !doc.VersionControlInfo.IsVersionControlled && pLockInfo.IsLocked && pLockInfo.IsOwnedByMe)
                {
                    if (isFirst)
                    {
                        foreach (TagChangeInfo change in this._tagChanges)
                        {
                            if (change.create)
                            {
                                //create the new tag
                                LFTag newTag = new LFTag();
                                newTag.Create(_database, change.createName);
                                LFTag createdTag = _database.GetTagByName(change.createName);
                                if (!String.IsNullOrEmpty(change.createDescription))
                                {
                                    createdTag.Description = change.createDescription;
                                }
                                createdTag.Update();
                            }
                        }
                    }

                    //update the tags in serialized cache instead of Tagdata
                    UpdateTagsCache(doc);
                    // The cache path never reports a watermark change, even if a watermarked tag
                    // was removed.
                    return false;
                }
            }

            //retrieve the current tags on the entry
            LFTagData entryTagData = curEntry.TagData;
            List<int> curTags = new List<int>(entryTagData.Count); //set the initial capacity for better performance
            // Tag data is indexed from 1 through Count.
            for (int count = 1; count <= entryTagData.Count; count++)
            {
                LFTag entryTag = entryTagData[count];
                curTags.Add(entryTag.ID);
            }



            foreach (TagChangeInfo change in this._tagChanges)
            {
                if (change.create)
                {
                    // The tag is created only for the first entry of a batch; later entries look
                    // it up by name, so the name must match exactly.
                    if (isFirst)
                    {
                        //create the new tag
                        LFTag newTag = new LFTag();
                        newTag.Create(_database, change.createName);
                    }

                    //get the new tag
                    LFTag createdTag = _database.GetTagByName(change.createName);

                    //description
                    if (!String.IsNullOrEmpty(change.createDescription))
                    {
                        createdTag.Description = change.createDescription;
                    }

                    //tag it if we can
                    try
                    {
                        // AddTag can throw when field security blocks the change; the tag list is
                        // reread instead so later checks see the real state.
                        entryTagData.AddTag(createdTag, change.notes);
                    }
                    catch (Exception) 
                    {
                        // If the field security prevents updating tags, retrieve a new list of existing tags. 
                        // This prevents calling AddTag() again on this tag since it will fail.                        
                        curTags = new List<int>(entryTagData.Count);
                        for (int count = 1; count <= entryTagData.Count; count++)
                        {
                            LFTag tag = entryTagData[count];
                            curTags.Add(tag.ID);
                        }
                    }

                    //commit the create
                    createdTag.Update();                    
                }
                else if (change.remove)
                {
                    if (curTags.Contains(change.tagId))
                    {
                        //remove the tag
                        LFTag toRemove = _database.GetTagByID(change.tagId);
                        entryTagData.RemoveTag(toRemove);
                        Logger.LogMessage(Logger.LogLevel.Debug, "Removed tag ID: {0}", change.tagId);

                        // Check if the tag removed has a watermark
                        if (!String.IsNullOrEmpty(toRemove.WatermarkText))
                        {
                            // A true result means a tag with watermark text was removed or
                            // touched, so the caller may need to refresh watermarks.
                            result = true;
                        }
                    }
                }
                else if (change.appliedToAll || curTags.Contains(change.tagId))
                {
                    LFTag existingTag = _database.GetTagByID(change.tagId);

                    // Check if existing tag has a watermark
                    if (!String.IsNullOrEmpty(existingTag.WatermarkText))
                    {
                        result = true;
                    }

                    //notes were in conflict, we know the user didn't change it so don't update them
                    //unless he added new tags, then he will need to carefully update the notes
                    bool shouldNeglectChangedNotes = change.conflicted && String.IsNullOrEmpty(change.notes);

                    //tag exists already
                    if (curTags.Contains(change.tagId))
                    {
                        //update notes for the tag
                        string currentNotes = entryTagData.get_Notes(existingTag);
                        // Conflicting notes left blank mean the user did not edit them, so each
                        // entry keeps its own notes.
                        if (currentNotes != change.notes && !shouldNeglectChangedNotes)
                        {
                            entryTagData.set_Notes(existingTag, change.notes);
                        }
                        Logger.LogMessage(Logger.LogLevel.Debug, "Updated notes for tag ID: {0}", change.tagId);
                    }
                    else
                    {
                        //otherwise we need to tag it
                        if (!shouldNeglectChangedNotes)
                        {
                            entryTagData.AddTag(existingTag, change.notes);
                        }
                        else
                        {
                            // A conflicting tag newly added with blank notes gets empty notes.
                            entryTagData.AddTag(existingTag, String.Empty);
                        }
                        Logger.LogMessage(Logger.LogLevel.Debug, "Added tag with ID: {0}", change.tagId);
                    }
                }
            }
            // Nothing is saved to the entry until this single Update, including removals.
            entryTagData.Update();

            return result;
        }


    }
}
