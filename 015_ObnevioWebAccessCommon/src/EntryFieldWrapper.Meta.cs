using System.Collections.Generic;
using Obnevio.RepositoryAccess;
using Obnevio.RepositoryAccess.Data;

namespace Obnevio.WebAccess.Common
{
    public partial class EntryFieldWrapper
    {
        /// <summary>
        /// The values a dynamic field's rule offers for the other field values (the first column of
        /// the rule's rows), at most maxResultLength of them.
        /// </summary>
        public static IEnumerable<string> GetFieldFormAvailList(FormLogicRuleInfo rule, FieldValueCollection fieldData, long maxResultLength)
        {
            List<string> resultList = new List<string>();
            using (LfDataReader reader = rule.GetDataReader(fieldData))
            {
                while (resultList.Count < maxResultLength && reader.Read())
                {
                    if (!reader.IsDBNull(0))
                    {
                        resultList.Add(reader.GetString(0));
                    }
                }
            }
            return resultList;
        }
    }
}
