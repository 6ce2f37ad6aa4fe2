/*
 * Holds the form logic of a template's rule set, together with the enums that the Office
 * integration service uses for metadata, rights, entry flags and field settings. The rule class
 * wraps a map from field id to FormLogicRuleInfo and a set of parent field ids, and exposes the
 * map as a read-only IDictionary. SetFormField uses that data to mark OPField objects in place as
 * form fields or parent form fields. GetEffectiveRules works out which rules depend directly on a
 * field that has just changed. The [Flags] enums are bit masks meant to be combined, while the
 * other enums name single integer codes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Web.Services;
using Obnevio.RepositoryAccess;

namespace Obnevio.WebAccess.App_Services
{
    public partial class OfficeIntegrationService : WebService
    {
        #region OfficeIntegrationManager
        /// <summary>
        /// This class regroups all of the methods used by the Office Integration module.
        /// </summary>
        public static partial class OfficeIntegrationManager
        {
            #region Classes

            /// <summary>
            /// This class holds a dictionary of template fields and it's corresponding rules.
            /// </summary>
            public partial class OfficeIntegrationTemplateFormLogicRule : IDictionary<int, FormLogicRuleInfo>, IDisposable
            {
                /// <summary>
                /// Scans the untyped array one element at a time, unboxing each to int, and returns
                /// false for an empty array; an element that is not a boxed int throws
                /// InvalidCastException.
                /// </summary>
                private bool FieldIdInArray(int fieldId, Array fieldIds)
                {
                    foreach (int tempId in fieldIds)
                    {
                        if (tempId == fieldId)
                        {
                            return true;
                        }
                    }
                    return false;
                }

                /// <summary>
                /// Changes the caller's field in place. A field with its own rule becomes a List
                /// field flagged as a form field, and a field whose id is in parentFieldIds is
                /// flagged as a parent form field. A field can get both markings, and a field
                /// matching neither is left as it was.
                /// </summary>
                public void SetFormField(ref OPField field)
                {
                    if (fieldRuleMap.ContainsKey(field.Id))
                    {
                        // IsRestricted follows the rule's IsValueRequired, and the type is forced
                        // to List, replacing whatever type the field had before.
                        field.IsRestricted = (fieldRuleMap[field.Id]).IsValueRequired;
                        field.Type = OPFieldType.List;
                        field.IsFormField = true;
                    }
                    if (parentFieldIds.Contains(field.Id))
                    {
                        field.IsParentFormField = true;
                    }
                }

                /// <summary>
                /// Returns the rules that depend directly on updatedFieldId, in the map's
                /// enumeration order; rules with no parent fields are never returned. Example: rule
                /// B has parents [A] and rule C has parents [A, B]. After A changes, B is returned
                /// because A is its only parent. C is left out because its other parent B has a
                /// rule that itself lists A, so C is picked up only once B changes.
                /// </summary>
                public IEnumerable<FormLogicRuleInfo> GetEffectiveRules(int updatedFieldId)
                {
                    List<FormLogicRuleInfo> returnList = new List<FormLogicRuleInfo>();
                    foreach (KeyValuePair<int, FormLogicRuleInfo> pair in fieldRuleMap)
                    {
                        FormLogicRuleInfo currentRule = pair.Value;
                        if (currentRule.ParentFields.Length > 0)
                        {
                            // With a single parent, the rule is included exactly when that parent
                            // is the updated field.
                            if (currentRule.ParentFields.Length == 1)
                            {
                                if ((int)currentRule.ParentFields.GetValue(0) == updatedFieldId)
                                {
                                    returnList.Add(currentRule);
                                    continue;
                                }
                            }
                            else
                            {
                                // With several parents, the updated field must be among them
                                // before the indirect-dependency check runs.
                                if (FieldIdInArray(updatedFieldId, currentRule.ParentFields))
                                {
                                    // Stays true only while no other parent of the current rule
                                    // has a rule of its own that also lists the updated field as a
                                    // parent.
                                    bool containsInAnotherFieldParents = true;
                                    foreach (int parentFieldId in currentRule.ParentFields)
                                    {
                                        // A parent with no rule in the map is skipped, since it
                                        // has no parent list to inspect.
                                        if (parentFieldId != updatedFieldId && fieldRuleMap.ContainsKey(parentFieldId))
                                        {
                                            if (FieldIdInArray(updatedFieldId, fieldRuleMap[parentFieldId].ParentFields))
                                            {
                                                containsInAnotherFieldParents = false;
                                            }
                                        }
                                    }
                                    if (containsInAnotherFieldParents)
                                    {
                                        returnList.Add(currentRule);
                                        continue;
                                    }
                                }
                            }
                        }
                    }
                    return returnList;
                }

                /// <summary>
                /// The wrapper is read-only: each mutating member (both Add overloads, both Remove
                /// overloads, Clear and the indexer setter) throws NotSupportedException, matching
                /// IsReadOnly returning true.
                /// </summary>
                public void Add(int key, FormLogicRuleInfo value)
                {
                    throw new NotSupportedException();
                }

                public bool ContainsKey(int key)
                {
                    return fieldRuleMap.ContainsKey(key);
                }

                public ICollection<int> Keys
                {
                    get { return fieldRuleMap.Keys; }
                }

                public bool Remove(int key)
                {
                    throw new NotSupportedException();
                }

                public bool TryGetValue(int key, out FormLogicRuleInfo value)
                {
                    return fieldRuleMap.TryGetValue(key, out value);
                }

                public ICollection<FormLogicRuleInfo> Values
                {
                    get { return fieldRuleMap.Values; }
                }

                /// <summary>
                /// Unlike a standard dictionary indexer, reading an absent key returns null instead
                /// of throwing KeyNotFoundException.
                /// </summary>
                public FormLogicRuleInfo this[int key]
                {
                    get
                    {
                        if (fieldRuleMap.ContainsKey(key))
                            return fieldRuleMap[key];
                        return null;
                    }
                    set
                    {
                        throw new NotSupportedException();
                    }
                }

                public void Add(KeyValuePair<int, FormLogicRuleInfo> item)
                {
                    throw new NotSupportedException();
                }

                public void Clear()
                {
                    throw new NotSupportedException();
                }

                public bool Contains(KeyValuePair<int, FormLogicRuleInfo> item)
                {
                    return fieldRuleMap.Contains(item);
                }

                public void CopyTo(KeyValuePair<int, FormLogicRuleInfo>[] array, int arrayIndex)
                {
                    ((ICollection<KeyValuePair<int, FormLogicRuleInfo>>)fieldRuleMap).CopyTo(array, arrayIndex);
                }

                public int Count
                {
                    get { return fieldRuleMap.Count; }
                }

                public bool IsReadOnly
                {
                    get { return true; }
                }

                public bool Remove(KeyValuePair<int, FormLogicRuleInfo> item)
                {
                    throw new NotSupportedException();
                }

                /// <summary>
                /// Returns the underlying map's enumerator after a cast, so pairs come out in the
                /// map's own order.
                /// </summary>
                public IEnumerator<KeyValuePair<int, FormLogicRuleInfo>> GetEnumerator()
                {
                    return (IEnumerator<KeyValuePair<int, FormLogicRuleInfo>>)fieldRuleMap.GetEnumerator();
                }

                IEnumerator IEnumerable.GetEnumerator()
                {
                    return fieldRuleMap.GetEnumerator();
                }

                /// <summary>
                /// After this call Count is 0 and lookups find nothing. SetFormField then leaves
                /// fields unchanged and GetEffectiveRules returns an empty list.
                /// </summary>
                public void Dispose()
                {
                    templateRules = null;
                    fieldRuleMap.Clear();
                    parentFieldIds.Clear();
                }
            }
            #endregion
        }
        #endregion

        #region Enum

        #region OPMetadataOptions
        /// <summary>
        /// Metadata options that are used
        /// when querying about metadata
        /// </summary>
        [Flags]
        public enum OPMetadataOptions
        {
            /// <summary>
            /// Zero means no metadata; the other members are single bits, so Fields | Tags is 5.
            /// </summary>
            None = 0,
            Fields = 1,
            Template = 2,
            Tags = 4
        }
        #endregion

        #region OPVolumeRights
        /// <summary>
        /// Windows access rights at the volume level
        /// </summary>
        [Flags]
        public enum OPVolumeRights
        {
            ReadData = 1,
            WriteData = 2,
            AppendData = 4,
            CreateDocument = 8,
            Delete = 65536,
            ReadPermissions = 131072,
            ChangePermissions = 262144,
            TakeOwnership = 524288,
            /// <summary>
            /// Composite masks: Read is 131072 | 1 = 131073, and Write is 2 | 4 | 8 = 14.
            /// </summary>
            Read = ReadPermissions | ReadData,
            Write = WriteData | AppendData | CreateDocument,
            /// <summary>
            /// 983055 is 983040 + 15, the union of the four bits from 65536 to 524288 and the four
            /// bits from 1 to 8, so FullControl covers every other member.
            /// </summary>
            FullControl = 983055
        }
        #endregion

        #region OPEntrySecurityFlags
        /// <summary>
        /// Security options used get information
        /// about the security related options.
        /// </summary>
        [Flags]
        [Serializable]
        public enum OPEntrySecurityFlags
        {
            /// <summary>
            /// None is bit 1 rather than zero, so it can be set alongside other flags, and a value
            /// of zero has no named member.
            /// </summary>
            None = 1,
            IsVersioned = 2,
            IsCheckedOutByMe = 4,
            IsPlocked = 8,
            IsPlockedByMe = 16,
            IsCreator = 32,
            IsInLinkGroup = 64,
            IsElectDocument = 128,
            IsCheckedOut = 256,
            IsTempLocked = 512,
            IsTempLockedByMe = 1024,
        }
        #endregion

        #region OPCreateEntryOptions

        /// <summary>
        /// OPCreateEntryOptions
        /// </summary>
        [Flags]
        public enum OPCreateEntryOptions
        {
            /// <summary>
            /// None is zero, and the other members are independent bits; for example AutoRename |
            /// Recursive is 5.
            /// </summary>
            None = 0,
            AutoRename = 1,
            NoElecFile = 2,
            Recursive = 4
        }

        #endregion

        #region OPVersionChanges

        [Flags]
        public enum OPVersionChanges
        {
            /// <summary>
            /// No member is zero, so default(OPVersionChanges) has no name; each kind of change is
            /// its own bit, so Fields | Page is 9.
            /// </summary>
            Fields = 1,
            Templates = 2,
            ElectFile = 4,
            Page = 8,
            Text = 16,
            Image = 32,
            Annotation = 64
        }
        #endregion

        #region OPEntryType
        /// <summary>
        /// Integer representation of an entry type.
        /// </summary>
        public enum OPEntryType
        {
            /// <summary>
            /// Plain codes, not flags: Document is 0, so an unset OPEntryType reads as Document.
            /// </summary>
            Document = 0,
            Folder = 1,
            Other = 2
        }
        #endregion

        #region OPEntryFlags
        /// <summary>
        /// Entry flags used 
        /// to get information
        /// about an entry.
        /// </summary>
        [Flags]
        [Serializable]
        public enum OPEntryFlags
        {
            /// <summary>
            /// As in OPEntrySecurityFlags, None is bit 1 rather than zero. From bit 8 onward the
            /// two enums give the same bits different meanings (8 is IsFolder here but IsPlocked
            /// there), so a value of one cannot be cast to the other.
            /// </summary>
            None = 1,
            IsVersioned = 2,
            IsCheckedOutByMe = 4,
            IsFolder = 8,
            IsDocument = 16,
            IsRecordSeries = 32,
            IsRoot = 64,
            IsRecordFolder = 128,
            IsShortcut = 256,
            IsElectDocument = 512,
            IsCheckedOut = 1024
        }
        #endregion

        #region OPFieldSecurities
        /// <summary>
        /// Security options used
        /// to get information about 
        /// a field's securities.
        /// </summary>
        [Flags]
        public enum OPFieldSecurities
        {
            /// <summary>
            /// Read, Create and Edit are separate bits, so Read | Edit is 5, and None (0) grants
            /// nothing.
            /// </summary>
            None = 0,
            Read = 1,
            Create = 2,
            Edit = 4
        }
        #endregion

        #region OPFieldType
        /// <summary>
        /// Integer representation of the availible
        /// field data types for a field.
        /// </summary>
        public enum OPFieldType
        {
            Unknown = 0,
            String = 1,
            Date = 2,
            Time = 3,
            DateTime = 4,
            /// <summary>
            /// List is the type that SetFormField assigns to fields governed by a form logic rule.
            /// </summary>
            List = 5,
            Numeric = 6,
            Binary = 7,
            Short = 8,
            Long = 9
        }
        #endregion

        #region OPFieldFormat
        /// <summary>
        /// Integer respresentation of 
        /// availible field formats.
        /// </summary>
        public enum OPFieldFormat
        {
            None = 0,
            Custom = 1,
            ShortDate = 2,
            LongDate = 3,
            ShortDateTime = 4,
            LongDateTime = 5,
            ShortTime = 6,
            LongTime = 7,
            GeneralNumeric = 8,
            Currency = 9,
            Percent = 10,
            Scientific = 11
        }
        #endregion

        #region OPDocumentExportFormat
        /// <summary>
        /// Integer representation of
        /// the document export formats.
        /// </summary>
        [Serializable]
        public enum OPDocumentExportFormat
        {
            /// <summary>
            /// The values are not contiguous: only 1 and 100 are named, and any other cast value
            /// has no member.
            /// </summary>
            ElectFile = 1,
            Shortcut = 100
        }
        #endregion

        #region OPVerificationStatus
        /// <summary>
        /// Integer based response for 
        /// document verifcation status.
        /// </summary>
        public enum OPVerificationStatus
        {
            /// <summary>
            /// Unknown (0) is the default, so an unassigned status is never mistaken for Success
            /// (5).
            /// </summary>
            Unknown = 0,
            UntrustedCounterSignature = 1,
            InvalidSignature = 2,
            UnTrustedSignature = 3,
            UnTrustedCertifcateChain = 4,
            Success = 5
        }
        #endregion

        #endregion
    }
}
