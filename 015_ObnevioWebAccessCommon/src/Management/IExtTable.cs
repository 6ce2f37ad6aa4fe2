/*
 * Declares external table upkeep by integer id and a privilege check. GetTableView returns a
 * jagged string array for a table name.
 */
using System;

using Obnevio.WebAccess.Resources;

namespace Obnevio.WebAccess.Common.Management
{
    public interface IExtTable
    {
        WebExtTable[] GetAllExtTables();

        Int32 CreateExtTable(WebExtTable table);

        void EditExtTableById(Int32 id, WebExtTable table);

        WebExtTable GetExtTableById(Int32 id);

        void DeleteExtTables(Int32[] ids);

        String[][] GetTableView(String name);

        Boolean HasManageExtTablePrivilege();
    }
}
