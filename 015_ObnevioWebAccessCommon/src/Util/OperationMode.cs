using System.Configuration;

namespace Obnevio.WebAccess.Common.Util
{
    /// <summary>
    /// The web app's mode: Cloud when the appSettings key "CatalystMode" is true (the hosted
    /// service), else OnPremise.
    /// </summary>
    public static class OperationMode
    {
        public static Mode Mode
        {
            get { return StringUtil.GetBooleanValue(ConfigurationManager.AppSettings["CatalystMode"], false) ? Mode.Cloud : Mode.OnPremise; }
        }
    }
}
