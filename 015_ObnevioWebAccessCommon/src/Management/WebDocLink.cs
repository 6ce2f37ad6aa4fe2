/*
 * Serializable document link with an id, source and target labels, and a description.
 */
using System;

namespace Obnevio.WebAccess.Common.Management
{
    [Serializable()]
    public class WebDocLink
    {
        public int ID;
        public string SourceLabel;
        public string TargetLabel;
        public string Description;
    }
}
