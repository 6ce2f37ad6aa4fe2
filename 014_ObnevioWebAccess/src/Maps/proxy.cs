using System;
using System.Diagnostics;
using System.Net;
using System.Web;
using Logger = Obnevio.WebAccess.Maps.Logger;


namespace Obnevio.WebAccess.Maps
{
	/// <summary>
	/// Every request is rejected; the handler only logs and returns an error.
	/// </summary>
	public class proxy : IHttpHandler, System.Web.SessionState.IRequiresSessionState
	{
		private static System.Net.IWebProxy SYSTEM_PROXY = WebRequest.DefaultWebProxy;
		private static object _rateMapLock = new object();
		private static object _lockobject = new object();

		public void ProcessRequest(HttpContext context)
		{
			try
			{
				ProcessRequestInternal(context);
			}
			catch (Exception ex)
			{
				Logger.WriteLine(ex.ToString());
				throw;
			}
		}

		public void ProcessRequestInternal(HttpContext context)
		{
			string errorMessage = "Proxy Disabled.";
			log(TraceLevel.Error, errorMessage);
			// Returns 400 with a JSON body; errorDetails is null so no details are added.
			sendErrorResponse(context.Response, null, errorMessage, HttpStatusCode.BadRequest);
		}

		public bool IsReusable
		{
			get { return true; }
		}

		private static void sendErrorResponse(HttpResponse response, string errorDetails, string errorMessage, HttpStatusCode errorCode)
		{
			// Doubled braces are literal in String.Format; the output is {"error": {"code":
			// 400,"message":"Proxy Disabled."}}.
			var result = String.Format("{{\"error\": {{\"code\": {0},\"message\":\"{1}\"", (int)errorCode, errorMessage);
			if (!String.IsNullOrEmpty(errorDetails))
			{
				result += String.Format(",\"details\":[\"message\":\"{0}\"]", errorDetails);
			}
			result += "}}";

			response.StatusCode = (int)errorCode;
			//Too Many Requests needs its own description, since .Net treats all 4xx responses as Bad Request
			if(response.StatusCode == 429)
			{
				response.StatusDescription = "Too Many Requests";
			}
			// Keeps IIS from replacing the JSON body with its own error page.
			response.TrySkipIisCustomErrors = true;
			response.Write(result);
			response.Flush();
		}

		/// <summary>
		/// Limits the number of calls to HandleSingleRequest during a given period.
		/// Since that method blocks while waiting for an answer, this should also
		/// limit simultaneous requests.
		/// </summary>
		private class RateMeter
		{
			private double _rate; /* units/second */
			private int _countCap;
			private double _count;
			private DateTime _lastUpdate = DateTime.Now;

			public RateMeter(int rate_limit, int rate_limit_period)
			{
				// Converts a per-period limit into a decay rate: 60 calls per 10 gives 0.1 units
				// per second.
				_rate = (double)rate_limit / (double)rate_limit_period / 60; /* units/second */
				_countCap = rate_limit;
			}

			/// <summary>
			/// Leaky bucket: the count decays with elapsed time and a call is allowed while the
			/// count is at or below the cap.
			/// </summary>
			public bool click()
			{
				TimeSpan td = DateTime.Now - _lastUpdate;
				_lastUpdate = DateTime.Now;

				_count = Math.Max(0, _count - td.TotalSeconds * _rate);
				if (_count <= _countCap)
				{
					_count++;
					return true;
				}

				return false;
			}

			/// <summary>
			/// Returns true if the value of Count is determined, solely by its rate of decline, to be at or below 0. 
			/// </summary>
			/// <returns></returns>
			public bool canBeCleaned()
			{
				TimeSpan td = DateTime.Now - _lastUpdate;
				return _count - td.TotalSeconds * _rate <= 0;
			}
		}

		public static void log(TraceLevel logLevel, string msg)
		{
			Logger.WriteLine(msg);
		}
	}
}
