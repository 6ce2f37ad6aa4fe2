using Obnevio.RepositoryAccess;
using Obnevio.RepositoryAccess.Data;
using Obnevio.WebAccess.Common.Util;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace Obnevio.WebAccess.Common.Management
{
    using Trustee = Obnevio.RepositoryAccess.Trustee;
    using TrusteeType = Obnevio.RepositoryAccess.TrusteeType;
    using TemplateInfo = Obnevio.RepositoryAccess.TemplateInfo;
    /// <summary>
    /// Handler class for dynamic fields located in the management service.
    /// </summary>
    internal class DynamicFieldHandler : IDynamicField
    {
        private WARepository m_repo;

        /// <summary>
        /// Initializes a new instance of the DynamicFieldHandler object.
        /// </summary>
        /// <param name="repo">The repository to which the logic rule(s) will be set</param>
        internal DynamicFieldHandler(WARepository repo)
        {
            m_repo = repo;
        }

        /// <summary>
        /// Gets all the form logic rules associated with a given template.
        /// </summary>
        /// <param name="templateId">The template id to get form logic rules from</param>
        /// <returns>TemplateDynamicFields</returns>
        public TemplateDynamicFields GetAllFormLogicRules(int templateId)
        {
            TemplateDynamicFields tdf = new TemplateDynamicFields();
            tdf.TemplateId = templateId;
            TemplateInfo templateInfo = null;
            // A template id of 0 or less means there is no template: no fields are loaded and no
            // rules are read.
            if (tdf.TemplateId > 0)
            {
                // Get the fields, name, and type of the fields for the given document
                templateInfo = Template.GetInfo(tdf.TemplateId, m_repo.Session);
                tdf.Fields = templateInfo.Fields.Select(field => new WebField() { ID = field.Id, Name = field.Name, Type = field.FieldType }).ToArray();
            }
            else
            {
                tdf.Fields = new WebField[0];
            }

            // Customer have the ability to not have any external tables
            // Also in 8.8, All_User_Tables has been removed so we can grab all tables here.
            WebExtTable[] tables = new WebExtTable[0];
            // The tables are listed for every template, even when there is no template. The reader
            // is disposed before the rules are read.
            using (LfExternalTableInfoReader ietReader = LfExternalTable.EnumAll(m_repo.Session))
            {
                tables = ietReader.Select(table => new WebExtTable() { Name = table.ObnevioName }).ToArray();
            }

            tdf.Tables = tables;

            List<WebFormLogicRule> rules = new List<WebFormLogicRule>();
            // Get all form logic rules associated with the entry id, retrieve the rules metadata and add them to an array and send them back to the calling web client.
            if (tdf.TemplateId > 0)
            {
                try
                {
                    using (FormLogicRuleInfoReader rulesReader = FormLogicRule.GetAll(tdf.TemplateId, m_repo.Session))
                    {
                        foreach (FormLogicRuleInfo ruleInfo in rulesReader)
                        {
                            // Refresh is called before the rule's properties are read.
                            ruleInfo.Refresh(false);
                            // Rules whose field is not on the template's current field list are
                            // left out.
                            if (tdf.Fields.Select(field => field.ID).Contains(ruleInfo.FieldId))
                            {
                                WebFormLogicRule rule = new WebFormLogicRule();
                                rule.TemplateId = ruleInfo.TemplateId;
                                rule.FieldId = ruleInfo.FieldId;
                                rule.Name = Field.GetInfo(ruleInfo.FieldId, m_repo.Session).Name;
                                rule.BoundTable = LfExternalTable.GetInfo(ruleInfo.BoundTable, m_repo.Session).ObnevioName;
                                rule.BoundTableId = ruleInfo.BoundTable;
                                rule.BoundColumn = ruleInfo.BoundColumn;
                                rule.ParentFields = ruleInfo.ParentFields;
                                rule.SortColumn = ruleInfo.SortColumn;
                                rule.SortDirection = (WebSortDirection)ruleInfo.SortDirection;
                                rule.Validate = ruleInfo.Validate;
                                rules.Add(rule);
                            }
                        }
                    }
                }
                catch (ObnevioRepositoryException ex)
                {
                    // Error code 9367 is treated as having no rules: an empty rule list is
                    // returned and the error is not raised. Any other code is rethrown.
                    if (ex.ErrorCode != (int)LfErrorEnum.LFCR_E_FORM_LOGIC_RULE_NOT_FOUND)
                    {
                        throw;
                    }
                }
            }
            tdf.Rules = rules.ToArray();
            return tdf;
        }

        /// <summary>
        /// Gets all the dynamic fields (form logic rules) associated with a template
        /// </summary>
        /// <param name="templateId">The template id to get form logic rules from</param>
        /// <returns>An array of template form logic rules</returns>
        internal WebFormLogicRule[] GetDynamicFieldsByTempateId(string templateId)
        {
            // get int representation of template id. if not valid, return empty array
            int tempId = !string.IsNullOrEmpty((templateId ?? string.Empty).Trim()) ? int.Parse(templateId) : 0;
            
            if (tempId > 0)
            {
                // get repo template rules
                try
                {
                    TemplateInfo templateInfo = Template.GetInfo(tempId, m_repo.Session);
                    // ToArray runs inside the using block, so every rule is read before the reader
                    // is disposed.
                    using (FormLogicRuleInfoReader ruleReader = FormLogicRule.GetAll(tempId, m_repo.Session))
                        return ruleReader.Select(ruleInfo =>
                        {
                            ruleInfo.Refresh(false);
                            FieldInfo fieldInfo = Field.GetInfo(ruleInfo.FieldId, m_repo.Session);
                            int flags = templateInfo.GetFieldLocalFlags(fieldInfo.Name);
                            return new WebFormLogicRule()
                            {
                                TemplateId = ruleInfo.TemplateId,
                                FieldId = ruleInfo.FieldId,
                                Name = fieldInfo.Name,
                                BoundTable = LfExternalTable.GetInfo(ruleInfo.BoundTable, m_repo.Session).ObnevioName,
                                BoundColumn = ruleInfo.BoundColumn,
                                ParentFieldNames = ruleInfo.ParentFields.Select(rl => Field.GetInfo(rl, m_repo.Session).Name).ToArray(),
                                SortColumn = ruleInfo.SortColumn,
                                SortDirection = (WebSortDirection)ruleInfo.SortDirection,
                                Validate = ruleInfo.Validate
                            };
                        }).ToArray();
                }
                catch (ObnevioRepositoryException ex)
                {
                    // Error code 9367 leads to an empty result and is not raised, the same as in
                    // GetAllFormLogicRules.
                    if (ex.ErrorCode != (int)LfErrorEnum.LFCR_E_FORM_LOGIC_RULE_NOT_FOUND)
                    {
                        throw;
                    }
                }
            }
            return new WebFormLogicRule[0];
        }

        /// <summary>
        /// Gets the column names of the given external table.
        /// </summary>
        /// <param name="tableName">The name of the external table</param>
        /// <returns>The columns of the table</returns>
        public string[] GetExternalTableColumns(string tableName)
        {
            return LfExternalTable.GetInfo(tableName, m_repo.Session).GetColumns();
        }

        /// <summary>
        /// Saves the given form logic rules for a template and removes the ones no longer listed.
        /// </summary>
        /// <param name="templateId">The template id of a document being checkin in</param>
        /// <param name="rules">The rules that the user specified to be set for a given document</param>
        public void EditFormLogicRules(int templateId, WebFormLogicRule[] rules)
        {
            // Rules are handled so that a rule is saved only after all of its parent fields have
            // been saved in this same call.
            Stack<WebFormLogicRule> rulesStack = new Stack<WebFormLogicRule>(rules);
            Stack<WebFormLogicRule> failedRules = new Stack<WebFormLogicRule>();
            List<int> curFields = new List<int>();
            bool bFirstPass = true;

            TemplateInfo templateInfo = templateId > 0 ? Template.GetInfo(templateId, m_repo.Session) : null;
            // The loop ends only when every rule has been saved. If the rules contain duplicate
            // FieldIds, the count can never be reached and the loop does not end.
            while (curFields.Count != rules.Length)
            {
                WebFormLogicRule rule = rulesStack.Pop();

                bool checkRepo = false;
                if (rule.ParentFields.Length == 0)
                {
                    checkRepo = true;
                }
                else
                {
                    // We still might have this field in the repo
                    // Since no parent field. We will be using a table
                    // check what parent fields that were populated. 
                    // Do dependency checking
                    checkRepo = true;
                    for (int i = 0; i < rule.ParentFields.Length; ++i)
                    {
                        // set the parent id of the child using the name supplied
                        if (rule.ParentFields[i] < 1)
                        {
                            // A parent id below 1 is looked up from the parent's name. The id
                            // found is written back into the incoming rule.
                            rule.ParentFields[i] = Field.GetInfo(rule.ParentFieldNames[i], m_repo.Session).Id;
                        }

                        if (!curFields.Contains(rule.ParentFields[i]))
                        {
                            // not all of this rule's parent's have rule's set
                            checkRepo = false;
                            break;
                        }
                    }
                }

                // parent-child chain may be in list other than starting at the first
                // so check if we can make decisions on failed rules
                if (!checkRepo && rulesStack.Count == 0 && bFirstPass)
                {
                    // throw rules onto repo
                    checkRepo = true;
                }

                if (checkRepo)
                {
                    // check repository to see if we need to use insert or update
                    FormLogicRuleInfo ruleInfo = null;
                    try
                    {
                        // If the lookup fails for any reason, a new rule is built. The same Save
                        // call then inserts it instead of updating it.
                        ruleInfo = FormLogicRule.GetInfo(templateId, rule.FieldId, m_repo.Session);
                    }
                    catch
                    {
                        ruleInfo = new FormLogicRuleInfo();
                        ruleInfo.TemplateId = templateId;
                        ruleInfo.FieldId = rule.FieldId;
                        ruleInfo.Session = m_repo.Session;
                    }

                    // set our info learned
                    if (rule.BoundTableId > 0)
                    {
                        // Passing a table id avoids looking the table up by name.
                        ruleInfo.BoundTable = rule.BoundTableId; // save this query later, we might already have it
                    }
                    else
                    {
                        ruleInfo.BoundTable = LfExternalTable.GetInfo(rule.BoundTable, m_repo.Session).Id;
                    }
                    ruleInfo.BoundColumn = rule.BoundColumn;
                    ruleInfo.ParentFields = rule.ParentFields;
                    ruleInfo.SortColumn = rule.SortColumn;
                    ruleInfo.SortDirection = (SortDirection)rule.SortDirection;
                    ruleInfo.Validate = rule.Validate;
                    ruleInfo.Save();
                    curFields.Add(rule.FieldId);
                    bFirstPass = false;
                }
                else
                {
                    // we couldn't handle this rule easily
                    // 1) new rule that we havent met any parents for yet, or
                    // 2) failed rule that might get handled later in the list
                    failedRules.Push(rule);
                }

                // When the stack is empty, the deferred rules go back on it for another pass, and
                // bFirstPass is reset for that pass.
                if (rulesStack.Count == 0)
                {
                    // reinit failed rules so we can deal with failed rules, time to do this again
                    while (failedRules.Count > 0)
                    {
                        rulesStack.Push(failedRules.Pop());
                    }
                    bFirstPass = true;
                }
            }

            // now cue deletes, check for any rules that deleted, aka. removed from list
            using (FormLogicRuleInfoReader ruleReader = FormLogicRule.GetAll(templateId, m_repo.Session))
            {
                // Rules saved in this call are kept. Any other rule stored for the template is
                // deleted, but only when the caller holds the rights tested by bit 1 on that
                // field.
                foreach (FormLogicRuleInfo ruleInfo in ruleReader)
                {
                    if (!curFields.Contains(ruleInfo.FieldId))
                    {
                        // it's no longer on our list, time to delete, check for rights since it may have been a system rule
                        FieldInfo fieldInfo = Field.GetInfo(ruleInfo.FieldId, m_repo.Session);
                        if (((int)fieldInfo.GetEffectiveRights() & 1) == 1)
                        {
                            ruleInfo.Delete();
                            ruleInfo.Save();

                            // Update this field on the template, otherwise once the doc
                            // is saved, the server will send a -9356 error when performing
                            // rules migration - this field has in a DLR on FLR removed. 
                            // When the throws a -9356 error, we'll use the default behaviour in 
                            // our DLR code and disable the DLR. 
                            int flags = templateInfo.GetFieldLocalFlags(fieldInfo.Name);

                            // Clear bit flag value 32 - this is a misc bit defined by server.
                            flags &= ~32;

                            templateInfo.SetFieldLocalFlags(fieldInfo.Name, flags);
                            
                        }
                    }
                }
            }

            // Must save. Saves after all rules are removed. 
            if(templateInfo != null)
            {
                // The template is saved only once, after every delete and flag change has been
                // made.
                templateInfo.Save();
            }
        }
    }
}
