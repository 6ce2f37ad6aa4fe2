using System;
using System.Linq;

namespace Obnevio.WebAccess.Common.Util
{
    /// <summary>
    /// Object used for communicating a ESRI token for web map services from WA Server to WA Client
    /// </summary>
    public class EsriTokenInfo
    {
        #region Fields

        /// <summary>
        /// Value of the token
        /// </summary>
        public string token = "";

        /// <summary>
        /// Expiration of the token. A value of DateTime.MinValue indicates that the token expiration does not apply to this token.
        /// </summary>
        public DateTime tokenExpiration = DateTime.MinValue;

        #endregion

        #region Constructors

        /// <summary>
        /// A new instance has an empty token and DateTime.MinValue as its expiration, which means
        /// no expiration applies.
        /// </summary>
        public EsriTokenInfo()
        {
        }

        #endregion
    }
}
