using System;

namespace Obnevio.OfficePlugin.Resource.Error
{
    public static class ER
    {
        public static NotImplementedException NewNotImplementedException()
        {
            return new NotImplementedException(Properties.Resources.Error_NotImplemented);
        }
    }
}
