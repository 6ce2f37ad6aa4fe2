using System;

namespace Obnevio.WebAccess.Common.Management
{
    /// <summary>
    /// Per-language values of a tag property, as key and value pairs.
    /// </summary>
    [Serializable()]
    public class WebFieldProperty
    {
        public WebFieldPropertyPair[] languages;
    }

    [Serializable()]
    public class WebFieldPropertyPair
    {
        public string key;
        public string value;
    }
}
