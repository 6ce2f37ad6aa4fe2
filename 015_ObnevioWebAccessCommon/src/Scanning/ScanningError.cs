/*
 * Captures an exception and its inner exceptions as a chain of plain records, each with a message,
 * a numeric code and an inner error.
 */
using System;
using System.Runtime.InteropServices;
namespace Obnevio.WebAccess.Common.Scanning
{
	public class ScanningError
	{
		private string message = string.Empty;
		private int errorcode;
		private ScanningError innerError;
		public int ErrorCode
		{
			get
			{
				return this.errorcode;
			}
			set
			{
				this.errorcode = value;
			}
		}
		public string Message
		{
			get
			{
				return this.message;
			}
			set
			{
				this.message = value;
			}
		}
		public ScanningError InnerError
		{
			get
			{
				return this.innerError;
			}
			set
			{
				this.innerError = value;
			}
		}
        /// <summary>
        /// Recurses through InnerException, so the chain ends where the exceptions end. The code
        /// comes from ExternalException, which COMException derives from, and is 0 for any other
        /// exception.
        /// </summary>
        public static ScanningError Create(Exception ex)
		{
            if (ex == null)
			{
				return null;
			}
			int errorCode = 0;
			var externalException = ex as ExternalException;
			if (externalException != null)
			{
				errorCode = externalException.ErrorCode;
			}
            return new ScanningError(ex.Message, errorCode, ScanningError.Create(ex.InnerException));
		}
		public ScanningError()
		{
		}
		public ScanningError(string message, int errorCode) : this(message, errorCode, null)
		{
		}
		public ScanningError(string message, int errorCode, ScanningError innerError)
		{
			this.message = message;
			this.errorcode = errorCode;
			this.innerError = innerError;
		}
		public override string ToString()
		{
			// A zero code counts as no code: message "Denied" with code 5 prints as "Denied [5]",
			// but with code 0 it prints as plain "Denied".
			if (this.errorcode != 0)
			{
				return string.Format("{0} [{1}]", this.message, this.errorcode);
			}
			return this.message;
		}
	}
}
