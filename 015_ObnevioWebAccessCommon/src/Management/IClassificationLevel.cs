/*
 * Declares classification level upkeep keyed by an integer level: read one or all, create, edit,
 * delete several at once, and check the classification levels privilege.
 */
using System;

using Obnevio.WebAccess.Resources;

namespace Obnevio.WebAccess.Common.Management
{
    public interface IClassificationLevel
    {
        WebClassificationLevel GetClassificationLevel(Int32 level);

        WebClassificationLevel[] GetAllClassificationLevels();

        void EditClassificationLevel(WebClassificationLevel webLevel);

        void CreateClassificationLevel(WebClassificationLevel webLevel);

        void DeleteClassificationLevels(Int32[] levels);

        Boolean HasClassificationLevelsPrivilege();
    }
}
