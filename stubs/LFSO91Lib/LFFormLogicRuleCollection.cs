// Stand-in for the repository's older COM API (LFSO91Lib): the form logic rules of a template (the store keeps none).
namespace LFSO91Lib
{
    public partial class LFFormLogicRuleCollection : ILFFormLogicRuleCollection
    {
        readonly System.Collections.Generic.List<LFFormLogicRule> m_rules = new System.Collections.Generic.List<LFFormLogicRule>();

        public int Count
        {
            get { return m_rules.Count; }
        }

        /// <summary>The rule at a one-based position.</summary>
        public LFFormLogicRule GetRule(int p0)
        {
            return m_rules[p0 - 1];
        }
    }
}
