/*
 * Fills the page-information dialog for the entry given by the "repo" and "id" request values. The
 * listing is fetched only when the session for that repository has the web-annotate feature right.
 * In that case the page array and the summed image and text sizes are stored in a dictionary;
 * otherwise the dictionary stays empty. The dictionary becomes the master page's dialog data, and
 * any exception is rethrown through ErrorHandler.Standardize.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Obnevio.WebAccess.Common.Util;
using Obnevio.WebAccess.Common;
using Obnevio.RepositoryAccess;
using Obnevio.WebAccess.Resources;

namespace Obnevio.WebAccess.Dialogs
{
    public class PageInfoProperties : AngularDialog
    {
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            try
            {
                Master.TitleKey = "PAGES_INFORMATION";

                //detail datasource
                Dictionary<string, object> lDataObject = new Dictionary<string, object>();

                string paramRepoName = Request["repo"];

                // Without this right no keys are added, so the client receives an empty data
                // object rather than zero totals.
                if (WebAccessSession.GetSessionObject(this.Page.Session).ConnectionManager.GetRepositoryByName(paramRepoName).Session.HasAllFeatureRights(FeatureRights.LFUseWebAnnotate))
                {
                    // Get Image Info from the API.
                    PageInfoDatum[] lPageInfos = Common.Listings.GetPageInfoListing(Session, Request["repo"], int.Parse(Request["id"])).Results;

                    lDataObject["pageInfos"] = lPageInfos;
                    int totalImageSize = 0;
                    int totalTextSize = 0;

                    // A null or empty listing leaves both totals at 0. Otherwise sizes are summed
                    // as int, so pages with image sizes 100 and 250 give 350.
                    if (lPageInfos != null && lPageInfos.Length > 0)
                    {
                        foreach (PageInfoDatum page in lPageInfos)
                        {
                            totalImageSize += page.imageSize;
                            totalTextSize += page.textSize;
                        }
                    }

                    lDataObject["totalImageSize"] = totalImageSize;
                    lDataObject["totalTextSize"] = totalTextSize;
                }
                                
                Master.DialogData = lDataObject;
            }
            catch (Exception ex)
            {
                // The standardized exception is thrown in place of the original, so callers see a
                // single error form.
                throw ErrorHandler.Standardize(ex);
            }
        }

        public AngularMasterDialog Master
        {
            get
            {
                return (AngularMasterDialog)base.Master;
            }
        }
    }
}
