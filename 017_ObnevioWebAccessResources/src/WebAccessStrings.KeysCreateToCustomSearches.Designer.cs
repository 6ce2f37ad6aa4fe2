namespace Obnevio.WebAccess.Resources {
    internal partial class WebAccessStrings {

        internal static string CREATE_NEW_TAG_TEXT {
            get {
                return ResourceManager.GetString("CREATE_NEW_TAG_TEXT", resourceCulture);
            }
        }
        
        internal static string CREATE_PDF_LOAD {
            get {
                return ResourceManager.GetString("CREATE_PDF_LOAD", resourceCulture);
            }
        }
        
        internal static string CREATE_RECORD_SERIES {
            get {
                return ResourceManager.GetString("CREATE_RECORD_SERIES", resourceCulture);
            }
        }
        
        internal static string CREATE_REPORT_TITLE {
            get {
                return ResourceManager.GetString("CREATE_REPORT_TITLE", resourceCulture);
            }
        }

        internal static string CREATE_STAMP {
            get {
                return ResourceManager.GetString("CREATE_STAMP", resourceCulture);
            }
        }
        
        internal static string CREATE_STAMP_ERR_PROMPT {
            get {
                return ResourceManager.GetString("CREATE_STAMP_ERR_PROMPT", resourceCulture);
            }
        }
        
        internal static string CREATE_TAG {
            get {
                return ResourceManager.GetString("CREATE_TAG", resourceCulture);
            }
        }
        
        internal static string CREATE_TAG_PROMPT {
            get {
                return ResourceManager.GetString("CREATE_TAG_PROMPT", resourceCulture);
            }
        }

        internal static string CREATE_TEXT_ZIP_LOAD {
            get {
                return ResourceManager.GetString("CREATE_TEXT_ZIP_LOAD", resourceCulture);
            }
        }

        internal static string CREATE_WATERMARK_PROMPT {
            get {
                return ResourceManager.GetString("CREATE_WATERMARK_PROMPT", resourceCulture);
            }
        }
        
        internal static string CREATED {
            get {
                return ResourceManager.GetString("CREATED", resourceCulture);
            }
        }
        
        internal static string CREATED_BY {
            get {
                return ResourceManager.GetString("CREATED_BY", resourceCulture);
            }
        }
        
        internal static string CREATED_BY_PROMPT {
            get {
                return ResourceManager.GetString("CREATED_BY_PROMPT", resourceCulture);
            }
        }
        
        internal static string CREATED_OR_LAST_MODIFIED {
            get {
                return ResourceManager.GetString("CREATED_OR_LAST_MODIFIED", resourceCulture);
            }
        }
        
        internal static string CREATED_PROMPT {
            get {
                return ResourceManager.GetString("CREATED_PROMPT", resourceCulture);
            }
        }
        
        internal static string CREATING_EMAIL {
            get {
                return ResourceManager.GetString("CREATING_EMAIL", resourceCulture);
            }
        }
        
        internal static string CREATING_X_EXPAND_FORMATTER {
            get {
                return ResourceManager.GetString("CREATING_X_EXPAND_FORMATTER", resourceCulture);
            }
        }
        
        internal static string CREATION_DATE {
            get {
                return ResourceManager.GetString("CREATION_DATE", resourceCulture);
            }
        }
        
        internal static string CREATION_DATE_PROMPT {
            get {
                return ResourceManager.GetString("CREATION_DATE_PROMPT", resourceCulture);
            }
        }
        
        internal static string CREATOR_OWNER {
            get {
                return ResourceManager.GetString("CREATOR_OWNER", resourceCulture);
            }
        }
        
        internal static string CREATOR_PROMPT {
            get {
                return ResourceManager.GetString("CREATOR_PROMPT", resourceCulture);
            }
        }
        
        internal static string CUR_AED {
            get {
                return ResourceManager.GetString("CUR_AED", resourceCulture);
            }
        }
        
        internal static string CUR_AFN {
            get {
                return ResourceManager.GetString("CUR_AFN", resourceCulture);
            }
        }
        
        internal static string CUR_ALL {
            get {
                return ResourceManager.GetString("CUR_ALL", resourceCulture);
            }
        }
        
        internal static string CUR_AMD {
            get {
                return ResourceManager.GetString("CUR_AMD", resourceCulture);
            }
        }
        
        internal static string CUR_ANG {
            get {
                return ResourceManager.GetString("CUR_ANG", resourceCulture);
            }
        }
        
        internal static string CUR_AOA {
            get {
                return ResourceManager.GetString("CUR_AOA", resourceCulture);
            }
        }
        
        internal static string CUR_ARS {
            get {
                return ResourceManager.GetString("CUR_ARS", resourceCulture);
            }
        }
        
        internal static string CUR_AUD {
            get {
                return ResourceManager.GetString("CUR_AUD", resourceCulture);
            }
        }
        
        internal static string CUR_AWG {
            get {
                return ResourceManager.GetString("CUR_AWG", resourceCulture);
            }
        }
        
        internal static string CUR_AZN {
            get {
                return ResourceManager.GetString("CUR_AZN", resourceCulture);
            }
        }
        
        internal static string CUR_BAM {
            get {
                return ResourceManager.GetString("CUR_BAM", resourceCulture);
            }
        }
        
        internal static string CUR_BBD {
            get {
                return ResourceManager.GetString("CUR_BBD", resourceCulture);
            }
        }
        
        internal static string CUR_BDT {
            get {
                return ResourceManager.GetString("CUR_BDT", resourceCulture);
            }
        }
        
        internal static string CUR_BGN {
            get {
                return ResourceManager.GetString("CUR_BGN", resourceCulture);
            }
        }
        
        internal static string CUR_BHD {
            get {
                return ResourceManager.GetString("CUR_BHD", resourceCulture);
            }
        }
        
        internal static string CUR_BIF {
            get {
                return ResourceManager.GetString("CUR_BIF", resourceCulture);
            }
        }
        
        internal static string CUR_BMD {
            get {
                return ResourceManager.GetString("CUR_BMD", resourceCulture);
            }
        }
        
        internal static string CUR_BND {
            get {
                return ResourceManager.GetString("CUR_BND", resourceCulture);
            }
        }
        
        internal static string CUR_BOB {
            get {
                return ResourceManager.GetString("CUR_BOB", resourceCulture);
            }
        }
        
        internal static string CUR_BOV {
            get {
                return ResourceManager.GetString("CUR_BOV", resourceCulture);
            }
        }
        
        internal static string CUR_BRL {
            get {
                return ResourceManager.GetString("CUR_BRL", resourceCulture);
            }
        }
        
        internal static string CUR_BSD {
            get {
                return ResourceManager.GetString("CUR_BSD", resourceCulture);
            }
        }
        
        internal static string CUR_BTN {
            get {
                return ResourceManager.GetString("CUR_BTN", resourceCulture);
            }
        }
        
        internal static string CUR_BWP {
            get {
                return ResourceManager.GetString("CUR_BWP", resourceCulture);
            }
        }
        
        internal static string CUR_BYR {
            get {
                return ResourceManager.GetString("CUR_BYR", resourceCulture);
            }
        }
        
        internal static string CUR_BZD {
            get {
                return ResourceManager.GetString("CUR_BZD", resourceCulture);
            }
        }
        
        internal static string CUR_CAD {
            get {
                return ResourceManager.GetString("CUR_CAD", resourceCulture);
            }
        }
        
        internal static string CUR_CDF {
            get {
                return ResourceManager.GetString("CUR_CDF", resourceCulture);
            }
        }
        
        internal static string CUR_CHE {
            get {
                return ResourceManager.GetString("CUR_CHE", resourceCulture);
            }
        }
        
        internal static string CUR_CHF {
            get {
                return ResourceManager.GetString("CUR_CHF", resourceCulture);
            }
        }
        
        internal static string CUR_CHW {
            get {
                return ResourceManager.GetString("CUR_CHW", resourceCulture);
            }
        }
        
        internal static string CUR_CLF {
            get {
                return ResourceManager.GetString("CUR_CLF", resourceCulture);
            }
        }
        
        internal static string CUR_CLP {
            get {
                return ResourceManager.GetString("CUR_CLP", resourceCulture);
            }
        }
        
        internal static string CUR_CNY {
            get {
                return ResourceManager.GetString("CUR_CNY", resourceCulture);
            }
        }
        
        internal static string CUR_COP {
            get {
                return ResourceManager.GetString("CUR_COP", resourceCulture);
            }
        }
        
        internal static string CUR_COU {
            get {
                return ResourceManager.GetString("CUR_COU", resourceCulture);
            }
        }
        
        internal static string CUR_CRC {
            get {
                return ResourceManager.GetString("CUR_CRC", resourceCulture);
            }
        }
        
        internal static string CUR_CUC {
            get {
                return ResourceManager.GetString("CUR_CUC", resourceCulture);
            }
        }
        
        internal static string CUR_CUP {
            get {
                return ResourceManager.GetString("CUR_CUP", resourceCulture);
            }
        }
        
        internal static string CUR_CVE {
            get {
                return ResourceManager.GetString("CUR_CVE", resourceCulture);
            }
        }
        
        internal static string CUR_CZK {
            get {
                return ResourceManager.GetString("CUR_CZK", resourceCulture);
            }
        }
        
        internal static string CUR_DJF {
            get {
                return ResourceManager.GetString("CUR_DJF", resourceCulture);
            }
        }
        
        internal static string CUR_DKK {
            get {
                return ResourceManager.GetString("CUR_DKK", resourceCulture);
            }
        }
        
        internal static string CUR_DOP {
            get {
                return ResourceManager.GetString("CUR_DOP", resourceCulture);
            }
        }
        
        internal static string CUR_DZD {
            get {
                return ResourceManager.GetString("CUR_DZD", resourceCulture);
            }
        }
        
        internal static string CUR_EEK {
            get {
                return ResourceManager.GetString("CUR_EEK", resourceCulture);
            }
        }
        
        internal static string CUR_EGP {
            get {
                return ResourceManager.GetString("CUR_EGP", resourceCulture);
            }
        }
        
        internal static string CUR_ERN {
            get {
                return ResourceManager.GetString("CUR_ERN", resourceCulture);
            }
        }
        
        internal static string CUR_ETB {
            get {
                return ResourceManager.GetString("CUR_ETB", resourceCulture);
            }
        }
        
        internal static string CUR_EUR {
            get {
                return ResourceManager.GetString("CUR_EUR", resourceCulture);
            }
        }
        
        internal static string CUR_FJD {
            get {
                return ResourceManager.GetString("CUR_FJD", resourceCulture);
            }
        }
        
        internal static string CUR_FKP {
            get {
                return ResourceManager.GetString("CUR_FKP", resourceCulture);
            }
        }
        
        internal static string CUR_GBP {
            get {
                return ResourceManager.GetString("CUR_GBP", resourceCulture);
            }
        }
        
        internal static string CUR_GEL {
            get {
                return ResourceManager.GetString("CUR_GEL", resourceCulture);
            }
        }
        
        internal static string CUR_GHS {
            get {
                return ResourceManager.GetString("CUR_GHS", resourceCulture);
            }
        }
        
        internal static string CUR_GIP {
            get {
                return ResourceManager.GetString("CUR_GIP", resourceCulture);
            }
        }
        
        internal static string CUR_GMD {
            get {
                return ResourceManager.GetString("CUR_GMD", resourceCulture);
            }
        }
        
        internal static string CUR_GNF {
            get {
                return ResourceManager.GetString("CUR_GNF", resourceCulture);
            }
        }
        
        internal static string CUR_GTQ {
            get {
                return ResourceManager.GetString("CUR_GTQ", resourceCulture);
            }
        }
        
        internal static string CUR_GYD {
            get {
                return ResourceManager.GetString("CUR_GYD", resourceCulture);
            }
        }
        
        internal static string CUR_HKD {
            get {
                return ResourceManager.GetString("CUR_HKD", resourceCulture);
            }
        }
        
        internal static string CUR_HNL {
            get {
                return ResourceManager.GetString("CUR_HNL", resourceCulture);
            }
        }
        
        internal static string CUR_HRK {
            get {
                return ResourceManager.GetString("CUR_HRK", resourceCulture);
            }
        }
        
        internal static string CUR_HTG {
            get {
                return ResourceManager.GetString("CUR_HTG", resourceCulture);
            }
        }
        
        internal static string CUR_HUF {
            get {
                return ResourceManager.GetString("CUR_HUF", resourceCulture);
            }
        }
        
        internal static string CUR_IDR {
            get {
                return ResourceManager.GetString("CUR_IDR", resourceCulture);
            }
        }
        
        internal static string CUR_ILS {
            get {
                return ResourceManager.GetString("CUR_ILS", resourceCulture);
            }
        }
        
        internal static string CUR_INR {
            get {
                return ResourceManager.GetString("CUR_INR", resourceCulture);
            }
        }
        
        internal static string CUR_IQD {
            get {
                return ResourceManager.GetString("CUR_IQD", resourceCulture);
            }
        }
        
        internal static string CUR_IRR {
            get {
                return ResourceManager.GetString("CUR_IRR", resourceCulture);
            }
        }
        
        internal static string CUR_ISK {
            get {
                return ResourceManager.GetString("CUR_ISK", resourceCulture);
            }
        }
        
        internal static string CUR_JMD {
            get {
                return ResourceManager.GetString("CUR_JMD", resourceCulture);
            }
        }
        
        internal static string CUR_JOD {
            get {
                return ResourceManager.GetString("CUR_JOD", resourceCulture);
            }
        }
        
        internal static string CUR_JPY {
            get {
                return ResourceManager.GetString("CUR_JPY", resourceCulture);
            }
        }
        
        internal static string CUR_KES {
            get {
                return ResourceManager.GetString("CUR_KES", resourceCulture);
            }
        }
        
        internal static string CUR_KGS {
            get {
                return ResourceManager.GetString("CUR_KGS", resourceCulture);
            }
        }
        
        internal static string CUR_KHR {
            get {
                return ResourceManager.GetString("CUR_KHR", resourceCulture);
            }
        }
        
        internal static string CUR_KMF {
            get {
                return ResourceManager.GetString("CUR_KMF", resourceCulture);
            }
        }
        
        internal static string CUR_KPW {
            get {
                return ResourceManager.GetString("CUR_KPW", resourceCulture);
            }
        }
        
        internal static string CUR_KWD {
            get {
                return ResourceManager.GetString("CUR_KWD", resourceCulture);
            }
        }
        
        internal static string CUR_KYD {
            get {
                return ResourceManager.GetString("CUR_KYD", resourceCulture);
            }
        }
        
        internal static string CUR_KZT {
            get {
                return ResourceManager.GetString("CUR_KZT", resourceCulture);
            }
        }
        
        internal static string CUR_LAK {
            get {
                return ResourceManager.GetString("CUR_LAK", resourceCulture);
            }
        }
        
        internal static string CUR_LBP {
            get {
                return ResourceManager.GetString("CUR_LBP", resourceCulture);
            }
        }
        
        internal static string CUR_LKR {
            get {
                return ResourceManager.GetString("CUR_LKR", resourceCulture);
            }
        }
        
        internal static string CUR_LRD {
            get {
                return ResourceManager.GetString("CUR_LRD", resourceCulture);
            }
        }
        
        internal static string CUR_LSL {
            get {
                return ResourceManager.GetString("CUR_LSL", resourceCulture);
            }
        }
        
        internal static string CUR_LTL {
            get {
                return ResourceManager.GetString("CUR_LTL", resourceCulture);
            }
        }
        
        internal static string CUR_LVL {
            get {
                return ResourceManager.GetString("CUR_LVL", resourceCulture);
            }
        }
        
        internal static string CUR_LYD {
            get {
                return ResourceManager.GetString("CUR_LYD", resourceCulture);
            }
        }
        
        internal static string CUR_MAD {
            get {
                return ResourceManager.GetString("CUR_MAD", resourceCulture);
            }
        }
        
        internal static string CUR_MDL {
            get {
                return ResourceManager.GetString("CUR_MDL", resourceCulture);
            }
        }
        
        internal static string CUR_MGA {
            get {
                return ResourceManager.GetString("CUR_MGA", resourceCulture);
            }
        }
        
        internal static string CUR_MKD {
            get {
                return ResourceManager.GetString("CUR_MKD", resourceCulture);
            }
        }
        
        internal static string CUR_MMK {
            get {
                return ResourceManager.GetString("CUR_MMK", resourceCulture);
            }
        }
        
        internal static string CUR_MNT {
            get {
                return ResourceManager.GetString("CUR_MNT", resourceCulture);
            }
        }
        
        internal static string CUR_MOP {
            get {
                return ResourceManager.GetString("CUR_MOP", resourceCulture);
            }
        }
        
        internal static string CUR_MRO {
            get {
                return ResourceManager.GetString("CUR_MRO", resourceCulture);
            }
        }
        
        internal static string CUR_MUR {
            get {
                return ResourceManager.GetString("CUR_MUR", resourceCulture);
            }
        }
        
        internal static string CUR_MVR {
            get {
                return ResourceManager.GetString("CUR_MVR", resourceCulture);
            }
        }
        
        internal static string CUR_MWK {
            get {
                return ResourceManager.GetString("CUR_MWK", resourceCulture);
            }
        }
        
        internal static string CUR_MXN {
            get {
                return ResourceManager.GetString("CUR_MXN", resourceCulture);
            }
        }
        
        internal static string CUR_MXV {
            get {
                return ResourceManager.GetString("CUR_MXV", resourceCulture);
            }
        }
        
        internal static string CUR_MYR {
            get {
                return ResourceManager.GetString("CUR_MYR", resourceCulture);
            }
        }
        
        internal static string CUR_MZN {
            get {
                return ResourceManager.GetString("CUR_MZN", resourceCulture);
            }
        }
        
        internal static string CUR_NAD {
            get {
                return ResourceManager.GetString("CUR_NAD", resourceCulture);
            }
        }
        
        internal static string CUR_NGN {
            get {
                return ResourceManager.GetString("CUR_NGN", resourceCulture);
            }
        }
        
        internal static string CUR_NIO {
            get {
                return ResourceManager.GetString("CUR_NIO", resourceCulture);
            }
        }
        
        internal static string CUR_NOK {
            get {
                return ResourceManager.GetString("CUR_NOK", resourceCulture);
            }
        }
        
        internal static string CUR_NPR {
            get {
                return ResourceManager.GetString("CUR_NPR", resourceCulture);
            }
        }
        
        internal static string CUR_NZD {
            get {
                return ResourceManager.GetString("CUR_NZD", resourceCulture);
            }
        }
        
        internal static string CUR_OMR {
            get {
                return ResourceManager.GetString("CUR_OMR", resourceCulture);
            }
        }
        
        internal static string CUR_PAB {
            get {
                return ResourceManager.GetString("CUR_PAB", resourceCulture);
            }
        }
        
        internal static string CUR_PEN {
            get {
                return ResourceManager.GetString("CUR_PEN", resourceCulture);
            }
        }
        
        internal static string CUR_PGK {
            get {
                return ResourceManager.GetString("CUR_PGK", resourceCulture);
            }
        }
        
        internal static string CUR_PHP {
            get {
                return ResourceManager.GetString("CUR_PHP", resourceCulture);
            }
        }
        
        internal static string CUR_PKR {
            get {
                return ResourceManager.GetString("CUR_PKR", resourceCulture);
            }
        }
        
        internal static string CUR_PLN {
            get {
                return ResourceManager.GetString("CUR_PLN", resourceCulture);
            }
        }
        
        internal static string CUR_PYG {
            get {
                return ResourceManager.GetString("CUR_PYG", resourceCulture);
            }
        }
        
        internal static string CUR_QAR {
            get {
                return ResourceManager.GetString("CUR_QAR", resourceCulture);
            }
        }
        
        internal static string CUR_RON {
            get {
                return ResourceManager.GetString("CUR_RON", resourceCulture);
            }
        }
        
        internal static string CUR_RSD {
            get {
                return ResourceManager.GetString("CUR_RSD", resourceCulture);
            }
        }
        
        internal static string CUR_RUB {
            get {
                return ResourceManager.GetString("CUR_RUB", resourceCulture);
            }
        }
        
        internal static string CUR_RWF {
            get {
                return ResourceManager.GetString("CUR_RWF", resourceCulture);
            }
        }
        
        internal static string CUR_SAR {
            get {
                return ResourceManager.GetString("CUR_SAR", resourceCulture);
            }
        }
        
        internal static string CUR_SBD {
            get {
                return ResourceManager.GetString("CUR_SBD", resourceCulture);
            }
        }
        
        internal static string CUR_SCR {
            get {
                return ResourceManager.GetString("CUR_SCR", resourceCulture);
            }
        }
        
        internal static string CUR_SDG {
            get {
                return ResourceManager.GetString("CUR_SDG", resourceCulture);
            }
        }
        
        internal static string CUR_SEK {
            get {
                return ResourceManager.GetString("CUR_SEK", resourceCulture);
            }
        }
        
        internal static string CUR_SGD {
            get {
                return ResourceManager.GetString("CUR_SGD", resourceCulture);
            }
        }
        
        internal static string CUR_SHP {
            get {
                return ResourceManager.GetString("CUR_SHP", resourceCulture);
            }
        }
        
        internal static string CUR_SLL {
            get {
                return ResourceManager.GetString("CUR_SLL", resourceCulture);
            }
        }
        
        internal static string CUR_SOS {
            get {
                return ResourceManager.GetString("CUR_SOS", resourceCulture);
            }
        }
        
        internal static string CUR_SRD {
            get {
                return ResourceManager.GetString("CUR_SRD", resourceCulture);
            }
        }
        
        internal static string CUR_STD {
            get {
                return ResourceManager.GetString("CUR_STD", resourceCulture);
            }
        }
        
        internal static string CUR_SVC {
            get {
                return ResourceManager.GetString("CUR_SVC", resourceCulture);
            }
        }
        
        internal static string CUR_SYP {
            get {
                return ResourceManager.GetString("CUR_SYP", resourceCulture);
            }
        }
        
        internal static string CUR_SZL {
            get {
                return ResourceManager.GetString("CUR_SZL", resourceCulture);
            }
        }
        
        internal static string CUR_THB {
            get {
                return ResourceManager.GetString("CUR_THB", resourceCulture);
            }
        }
        
        internal static string CUR_TJS {
            get {
                return ResourceManager.GetString("CUR_TJS", resourceCulture);
            }
        }
        
        internal static string CUR_TMT {
            get {
                return ResourceManager.GetString("CUR_TMT", resourceCulture);
            }
        }
        
        internal static string CUR_TND {
            get {
                return ResourceManager.GetString("CUR_TND", resourceCulture);
            }
        }
        
        internal static string CUR_TOP {
            get {
                return ResourceManager.GetString("CUR_TOP", resourceCulture);
            }
        }
        
        internal static string CUR_TRY {
            get {
                return ResourceManager.GetString("CUR_TRY", resourceCulture);
            }
        }
        
        internal static string CUR_TTD {
            get {
                return ResourceManager.GetString("CUR_TTD", resourceCulture);
            }
        }
        
        internal static string CUR_TWD {
            get {
                return ResourceManager.GetString("CUR_TWD", resourceCulture);
            }
        }
        
        internal static string CUR_TZS {
            get {
                return ResourceManager.GetString("CUR_TZS", resourceCulture);
            }
        }
        
        internal static string CUR_UAH {
            get {
                return ResourceManager.GetString("CUR_UAH", resourceCulture);
            }
        }
        
        internal static string CUR_UGX {
            get {
                return ResourceManager.GetString("CUR_UGX", resourceCulture);
            }
        }
        
        internal static string CUR_USD {
            get {
                return ResourceManager.GetString("CUR_USD", resourceCulture);
            }
        }
        
        internal static string CUR_USN {
            get {
                return ResourceManager.GetString("CUR_USN", resourceCulture);
            }
        }
        
        internal static string CUR_USS {
            get {
                return ResourceManager.GetString("CUR_USS", resourceCulture);
            }
        }
        
        internal static string CUR_UYI {
            get {
                return ResourceManager.GetString("CUR_UYI", resourceCulture);
            }
        }
        
        internal static string CUR_UYU {
            get {
                return ResourceManager.GetString("CUR_UYU", resourceCulture);
            }
        }
        
        internal static string CUR_UZS {
            get {
                return ResourceManager.GetString("CUR_UZS", resourceCulture);
            }
        }
        
        internal static string CUR_VEF {
            get {
                return ResourceManager.GetString("CUR_VEF", resourceCulture);
            }
        }
        
        internal static string CUR_VND {
            get {
                return ResourceManager.GetString("CUR_VND", resourceCulture);
            }
        }
        
        internal static string CUR_VUV {
            get {
                return ResourceManager.GetString("CUR_VUV", resourceCulture);
            }
        }
        
        internal static string CUR_WON {
            get {
                return ResourceManager.GetString("CUR_WON", resourceCulture);
            }
        }
        
        internal static string CUR_WST {
            get {
                return ResourceManager.GetString("CUR_WST", resourceCulture);
            }
        }
        
        internal static string CUR_XAF {
            get {
                return ResourceManager.GetString("CUR_XAF", resourceCulture);
            }
        }
        
        internal static string CUR_XAG {
            get {
                return ResourceManager.GetString("CUR_XAG", resourceCulture);
            }
        }
        
        internal static string CUR_XAU {
            get {
                return ResourceManager.GetString("CUR_XAU", resourceCulture);
            }
        }
        
        internal static string CUR_XBA {
            get {
                return ResourceManager.GetString("CUR_XBA", resourceCulture);
            }
        }
        
        internal static string CUR_XBB {
            get {
                return ResourceManager.GetString("CUR_XBB", resourceCulture);
            }
        }
        
        internal static string CUR_XBC {
            get {
                return ResourceManager.GetString("CUR_XBC", resourceCulture);
            }
        }
        
        internal static string CUR_XBD {
            get {
                return ResourceManager.GetString("CUR_XBD", resourceCulture);
            }
        }
        
        internal static string CUR_XCD {
            get {
                return ResourceManager.GetString("CUR_XCD", resourceCulture);
            }
        }
        
        internal static string CUR_XDR {
            get {
                return ResourceManager.GetString("CUR_XDR", resourceCulture);
            }
        }
        
        internal static string CUR_XFU {
            get {
                return ResourceManager.GetString("CUR_XFU", resourceCulture);
            }
        }
        
        internal static string CUR_XOF {
            get {
                return ResourceManager.GetString("CUR_XOF", resourceCulture);
            }
        }
        
        internal static string CUR_XPD {
            get {
                return ResourceManager.GetString("CUR_XPD", resourceCulture);
            }
        }
        
        internal static string CUR_XPF {
            get {
                return ResourceManager.GetString("CUR_XPF", resourceCulture);
            }
        }
        
        internal static string CUR_XPT {
            get {
                return ResourceManager.GetString("CUR_XPT", resourceCulture);
            }
        }
        
        internal static string CUR_XXX {
            get {
                return ResourceManager.GetString("CUR_XXX", resourceCulture);
            }
        }
        
        internal static string CUR_YER {
            get {
                return ResourceManager.GetString("CUR_YER", resourceCulture);
            }
        }
        
        internal static string CUR_ZAR {
            get {
                return ResourceManager.GetString("CUR_ZAR", resourceCulture);
            }
        }
        
        internal static string CUR_ZMK {
            get {
                return ResourceManager.GetString("CUR_ZMK", resourceCulture);
            }
        }
        
        internal static string CUR_ZWL {
            get {
                return ResourceManager.GetString("CUR_ZWL", resourceCulture);
            }
        }
        
        internal static string CURRENT_COLUMNS {
            get {
                return ResourceManager.GetString("CURRENT_COLUMNS", resourceCulture);
            }
        }
        
        internal static string CURRENT_CONNECTION {
            get {
                return ResourceManager.GetString("CURRENT_CONNECTION", resourceCulture);
            }
        }
        
        internal static string CURRENT_ENTRY {
            get {
                return ResourceManager.GetString("CURRENT_ENTRY", resourceCulture);
            }
        }
        
        internal static string CURRENT_FIELD_ACCESS_RIGHTS {
            get {
                return ResourceManager.GetString("CURRENT_FIELD_ACCESS_RIGHTS", resourceCulture);
            }
        }
        
        internal static string CURRENT_FIELD_ASSOCIATION {
            get {
                return ResourceManager.GetString("CURRENT_FIELD_ASSOCIATION", resourceCulture);
            }
        }
        
        internal static string CURRENT_FOLDER {
            get {
                return ResourceManager.GetString("CURRENT_FOLDER", resourceCulture);
            }
        }
        
        internal static string CURRENT_FOLDER_FORMATTER {
            get {
                return ResourceManager.GetString("CURRENT_FOLDER_FORMATTER", resourceCulture);
            }
        }
        
        internal static string CURRENT_FOLDER_PLACEHOLDER {
            get {
                return ResourceManager.GetString("CURRENT_FOLDER_PLACEHOLDER", resourceCulture);
            }
        }
        
        internal static string CURRENT_FOLDER_PROMPT {
            get {
                return ResourceManager.GetString("CURRENT_FOLDER_PROMPT", resourceCulture);
            }
        }
        
        internal static string CURRENT_LOCATION {
            get {
                return ResourceManager.GetString("CURRENT_LOCATION", resourceCulture);
            }
        }
        
        internal static string CURRENT_LOCATION_SENTENCE {
            get {
                return ResourceManager.GetString("CURRENT_LOCATION_SENTENCE", resourceCulture);
            }
        }
        
        internal static string CURRENT_PAGE {
            get {
                return ResourceManager.GetString("CURRENT_PAGE", resourceCulture);
            }
        }
        
        internal static string CURRENT_PASSWORD {
            get {
                return ResourceManager.GetString("CURRENT_PASSWORD", resourceCulture);
            }
        }
        
        internal static string CURRENT_SELECTION_PROMPT {
            get {
                return ResourceManager.GetString("CURRENT_SELECTION_PROMPT", resourceCulture);
            }
        }
        
        internal static string CURRENT_STEP_TITLE {
            get {
                return ResourceManager.GetString("CURRENT_STEP_TITLE", resourceCulture);
            }
        }
        
        internal static string CURRENT_TEMPLATE_ACCESS_RIGHTS {
            get {
                return ResourceManager.GetString("CURRENT_TEMPLATE_ACCESS_RIGHTS", resourceCulture);
            }
        }
        
        internal static string CURRENT_USER {
            get {
                return ResourceManager.GetString("CURRENT_USER", resourceCulture);
            }
        }
        
        internal static string CURRENTLY_ELIGIBLE_FOR_DISPOSITION {
            get {
                return ResourceManager.GetString("CURRENTLY_ELIGIBLE_FOR_DISPOSITION", resourceCulture);
            }
        }
        
        internal static string CUSTOM {
            get {
                return ResourceManager.GetString("CUSTOM", resourceCulture);
            }
        }
        
        internal static string CUSTOM_ACTION {
            get {
                return ResourceManager.GetString("CUSTOM_ACTION", resourceCulture);
            }
        }
        
        internal static string CUSTOM_ACTION_WARNING {
            get {
                return ResourceManager.GetString("CUSTOM_ACTION_WARNING", resourceCulture);
            }
        }
        
        internal static string CUSTOM_ACTIONS {
            get {
                return ResourceManager.GetString("CUSTOM_ACTIONS", resourceCulture);
            }
        }
        
        internal static string CUSTOM_BRACKETS {
            get {
                return ResourceManager.GetString("CUSTOM_BRACKETS", resourceCulture);
            }
        }
        
        internal static string CUSTOM_COLOR {
            get {
                return ResourceManager.GetString("CUSTOM_COLOR", resourceCulture);
            }
        }
        
        internal static string CUSTOM_COLOR_PROMPT {
            get {
                return ResourceManager.GetString("CUSTOM_COLOR_PROMPT", resourceCulture);
            }
        }
        
        internal static string CUSTOM_FILTER {
            get {
                return ResourceManager.GetString("CUSTOM_FILTER", resourceCulture);
            }
        }
        
        internal static string CUSTOM_LANGUAGE_LABEL {
            get {
                return ResourceManager.GetString("CUSTOM_LANGUAGE_LABEL", resourceCulture);
            }
        }
        
        internal static string CUSTOM_LANGUAGE_NOTE {
            get {
                return ResourceManager.GetString("CUSTOM_LANGUAGE_NOTE", resourceCulture);
            }
        }
        
        internal static string CUSTOM_PROMPT {
            get {
                return ResourceManager.GetString("CUSTOM_PROMPT", resourceCulture);
            }
        }
        
        internal static string CUSTOM_QUICK_SEARCH {
            get {
                return ResourceManager.GetString("CUSTOM_QUICK_SEARCH", resourceCulture);
            }
        }
        
        internal static string CUSTOM_RANGE {
            get {
                return ResourceManager.GetString("CUSTOM_RANGE", resourceCulture);
            }
        }
        
        internal static string CUSTOM_SEARCHES {
            get {
                return ResourceManager.GetString("CUSTOM_SEARCHES", resourceCulture);
            }
        }
        
        internal static string CUSTOM_SEARCHES_MESSAGE {
            get {
                return ResourceManager.GetString("CUSTOM_SEARCHES_MESSAGE", resourceCulture);
            }
        }
    }
}
