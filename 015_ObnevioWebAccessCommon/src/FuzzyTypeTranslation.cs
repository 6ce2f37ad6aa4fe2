/*
 * Maps the client's fuzzy-search setting onto the fuzzy enums of two repository APIs. In the first
 * mapping, none and by-letter-number pass through and every other value falls to by-percentage. In
 * the second, only none maps to Exact and all else to Default.
 */
namespace Obnevio.WebAccess.Common
{
    public class FuzzyTypeTranslation
    {
        public static LFSO91Lib.Fuzzy_Type ClientFuzzyTypeToFuzzyType(Client_Fuzzy_Type type)
        {
            switch (type)
            {
                case Client_Fuzzy_Type.FUZZY_TYPE_NONE_FUZZY:
                    return LFSO91Lib.Fuzzy_Type.FUZZY_TYPE_NONE_FUZZY;
                case Client_Fuzzy_Type.FUZZY_TYPE_BY_LETTER_NUM:
                    return LFSO91Lib.Fuzzy_Type.FUZZY_TYPE_BY_LETTER_NUM;
                default:                    
                    return LFSO91Lib.Fuzzy_Type.FUZZY_TYPE_BY_PERCENTAGE;
            }
        }

        /// <summary>The same translation for the newer repository API's searches.</summary>
        public static Obnevio.RepositoryAccess.FuzzyType ClientFuzzyTypeToSearchFuzzyType(Client_Fuzzy_Type type)
        {
            switch (type)
            {
                case Client_Fuzzy_Type.FUZZY_TYPE_NONE_FUZZY:
                    return Obnevio.RepositoryAccess.FuzzyType.Exact;
                default:
                    return Obnevio.RepositoryAccess.FuzzyType.Default;
            }
        }
    }
}
