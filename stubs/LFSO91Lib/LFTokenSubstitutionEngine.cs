// Stand-in for the repository's older COM API (LFSO91Lib): the LFTokenSubstitutionEngine object with the members that 015 calls
namespace LFSO91Lib
{
    public partial class LFTokenSubstitutionEngine
    {
        public void RegisterSystemTokens()
        {
            throw new System.NotSupportedException("LFTokenSubstitutionEngine.RegisterSystemTokens is not kept by the repository store stand-in.");
        }
        public LFTokenSubstitutionContext GetDefaultContext(LFConnection p0, object p1, object p2)
        {
            throw new System.NotSupportedException("LFTokenSubstitutionEngine.GetDefaultContext is not kept by the repository store stand-in.");
        }
        public string SubstituteTokens(string p0, LFTokenSubstitutionContext p1, LFLocale p2)
        {
            throw new System.NotSupportedException("LFTokenSubstitutionEngine.SubstituteTokens is not kept by the repository store stand-in.");
        }
    }
}
