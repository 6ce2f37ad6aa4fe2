// Stand-in for the repository client SDK: the form logic rules of a template.
using System.Linq;
using Obnevio.RepositoryAccess.Store;

namespace Obnevio.RepositoryAccess
{
    public static class FormLogicRule
    {
        public static FormLogicRuleInfoReader GetAll(int templateId, ISession session)
        {
            Session s = Entries.Of(session);
            return new FormLogicRuleInfoReader(s.Store.Read(data => data.FormLogicRules.Where(r => r.TemplateId == templateId).Select(r => new FormLogicRuleInfo(r, s)).ToList()));
        }

        public static FormLogicRuleInfo GetInfo(int templateId, int fieldId, ISession session)
        {
            Session s = Entries.Of(session);
            return s.Store.Read(data =>
            {
                FormLogicRuleRecord r = data.FormLogicRules.FirstOrDefault(x => x.TemplateId == templateId && x.FieldId == fieldId);
                if (r == null)
                    throw new ObjectNotFoundException("No form logic rule for field " + fieldId + " of template " + templateId + ".");
                return new FormLogicRuleInfo(r, s);
            });
        }
    }
}
