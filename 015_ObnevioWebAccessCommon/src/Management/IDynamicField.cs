/*
 * Declares reading and replacing a template's form logic rules by template id, and listing the
 * column names of an external table.
 */
using System;

using Obnevio.WebAccess.Resources;

namespace Obnevio.WebAccess.Common.Management
{
    public interface IDynamicField
    {
        TemplateDynamicFields GetAllFormLogicRules(Int32 templateId);

        void EditFormLogicRules(Int32 templateId, WebFormLogicRule[] rules);

        String[] GetExternalTableColumns(String tableName);
    }
}
