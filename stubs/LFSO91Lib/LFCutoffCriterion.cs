// Stand-in for the repository's older COM API (LFSO91Lib): the LFCutoffCriterion object with the members that 015 calls
namespace LFSO91Lib
{
    public partial class LFCutoffCriterion : System.Collections.IEnumerable
    {
        /// <summary>The item at a one-based position.</summary>
        public LFEvent this[int index]
        {
            get { return (LFEvent)Items[index - 1]; }
        }

        internal readonly System.Collections.Generic.List<object> Items = new System.Collections.Generic.List<object>();

        public System.Collections.IEnumerator GetEnumerator()
        {
            return Items.GetEnumerator();
        }

        public string Name { get; set; }
        public string Description { get; set; }
        public Disposition_Type Type { get; set; }
        public bool IsTriggerWithAnyEvent { get; set; }
        public LFCycle Cycle { get; set; }
        public LFLinkType TriggerLinkType { get; set; }
        public Disposition_Trigger_Action TriggerAction { get; set; }
        public LFLocation TriggerLocation { get; set; }
        public int Interval { get; set; }
        public int Count
        {
            get { return Items.Count; }
        }
    }
}
