using System;

namespace Web.Util.Cloud
{
    /// <summary>
    /// Associated apps configuration of one repository, stored as XML by LaserApp.
    /// </summary>
    [Serializable]
    public class WebLaserAppConfigure
    {
    }
}
