using Obnevio.WebAccess.Common.Util;

namespace Obnevio.WebAccess.Common
{
    public partial class HostedDefaults
    {
        /// <summary>The longest JSON the document viewer page embeds (appSettings "DocViewMaxJsonLength"; 0, the serializer's own limit, when not set).</summary>
        public int DocViewMaxJsonLength
        {
            get { return WebServerUtil.GetWebConfigInt("DocViewMaxJsonLength", 0, 0, int.MaxValue); }
        }
    }
}
