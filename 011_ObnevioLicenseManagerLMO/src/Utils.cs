using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using Newtonsoft.Json;

namespace Obnevio.LicenseManager.LMO
{
    internal static class Utils
    {
        /// <summary>
        /// Turns an HTTP failure into an LMOException: the error body is the server's LMFault, whose
        /// code and extended data (e.g. an MFA or password-expired token) are kept. Any other
        /// exception is returned unchanged.
        /// </summary>
        public static Exception ConvertLMException(this Exception ex)
        {
            WebException webEx = ex as WebException;
            if (webEx == null)
                return ex;

            HttpWebResponse response = webEx.Response as HttpWebResponse;
            if (response == null)
                return new LMOException(webEx.Message, webEx);

            LicenseManagerService.LMFault fault = null;
            using (response)
            {
                try
                {
                    fault = WebUtils.DeserializeFromStream<LicenseManagerService.LMFault>(response.GetResponseStream());
                }
                catch (JsonException)
                {
                }
                catch (IOException)
                {
                }

                if (fault == null)
                    return new LMOException(response.StatusDescription, webEx);
            }

            LMOException lmoEx = new LMOException(fault.Message, webEx) { ErrorCode = fault.ErrorCode };
            if (fault.Data != null)
            {
                foreach (KeyValuePair<string, string> entry in fault.Data)
                {
                    lmoEx.Data[entry.Key] = entry.Value;
                }
            }
            return lmoEx;
        }
    }
}
