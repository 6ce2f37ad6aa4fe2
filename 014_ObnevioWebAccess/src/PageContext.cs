/*
 * Serializable holder for a page's zoom state: a zoom level and a KeepZoom integer, both plain
 * auto-properties with no logic.
 */
using System;
using Obnevio.WebAccess.Common.Util;
using Contracts.WebAccess;
using Obnevio.WebAccess.Common;
using System.Web.Services;
using Obnevio.RepositoryAccess;
using Brettle.Web.NeatUpload;
using Obnevio.Imaging;
using System.Web.SessionState;
using System.Xml.XPath;
using Obnevio.DocumentServices;
using Obnevio.WebAccess.Resources;

namespace Obnevio.WebAccess
{
    [Serializable()]
    public class PageContext
    {
        public int ZoomLevel { get; set; }
        public int KeepZoom { get; set; }
    }
}
