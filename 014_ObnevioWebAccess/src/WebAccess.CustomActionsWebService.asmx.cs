/*
 * Exposes one web method that passes an action ID and its argument dictionary to
 * CustomActions.PerformAction and returns the result dictionary.
 */
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.Util;
using Obnevio.WebAccess.Resources;
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Services;
using System.Xml.Schema;
using WebAccessCustomActions;
using WebAccessServices.HttpHandlers;
using System.Web.SessionState;

namespace Obnevio.WebAccess
{
    public partial class CustomActionsWebService : BaseWAIHttpHandler, IReadOnlySessionState, IRequiresSessionState
    {
        [WAWebMethod]
        public IDictionary<string, object> PerformCustomAction(string actionID, IDictionary<string, object> args)
        {
            try
            {
                return CustomActions.PerformAction(actionID, args);
            }
            catch (Exception ex)
            {
                // Every exception goes through ErrorHandler.Standardize and the returned exception
                // is thrown, so callers never see the original exception object.
                throw ErrorHandler.Standardize(ex);
            }
        }
    }
}
