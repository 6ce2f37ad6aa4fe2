/*
 * Base outcome of a scanning operation: a success state, flags, a list of ScanningError records
 * and a trace. Building a result from an exception, or calling AddError, records the error and
 * sets LoginRequired when the exception carries one of the listed connection, timeout,
 * authentication or session codes. Subclasses add their own data and can extend the relog check
 * and the debug output through the virtual hooks.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;
using Obnevio.WebAccess.Resources;
namespace Obnevio.WebAccess.Common.Scanning
{
	public class ScanningResult
	{
		/// <summary>
		/// A single shared instance, so any change made to it is seen by every user of Default.
		/// </summary>
		public static ScanningResult Default = new ScanningResult();
		private ScanningResultFlags flags;
		private List<ScanningError> errors = new List<ScanningError>();
		/// <summary>
		/// Defaults to true. Only the error constructors and the setter change it; AddError leaves
		/// it as it is.
		/// </summary>
		private bool success = true;
		private string trace;
		public ScanningError[] Errors
		{
			get
			{
				// Returns a copy, so editing the array does not change the result; the setter
				// copies the array too.
				return this.errors.ToArray();
			}
			set
			{
				this.errors = new List<ScanningError>(value);
			}
		}
		public bool Success
		{
			get
			{
				return this.success;
			}
			set
			{
				this.success = value;
			}
		}
		public ScanningResultFlags Flags
		{
			get
			{
				return this.flags;
			}
			set
			{
				this.flags = value;
			}
		}
		public string Trace
		{
			get
			{
				return this.trace;
			}
			set
			{
				this.trace = value;
			}
		}
		public ScanningResult()
		{
		}
		public ScanningResult(bool success)
		{
			this.success = success;
		}
		public ScanningResult(Exception ex)
		{
			this.success = false;
			this.AddError(ex);
		}
		public ScanningResult(Exception ex, ScanningResultFlags flags) : this(ex)
		{
			this.flags = flags;
		}
		public ScanningResult(ScanningError error)
		{
			this.success = false;
			this.errors.Add(error);
		}
		public void AddError(Exception ex)
		{
			ScanningError item = ScanningError.Create(ex);
			this.errors.Add(item);
			if (this.CheckIfErrorRequiresRelog(ex))
			{
				// This assignment replaces any flags already set instead of adding to them.
				this.flags = ScanningResultFlags.LoginRequired;
			}
		}
		protected virtual bool CheckIfErrorRequiresRelog(Exception ex)
		{
			// A ConnectionException always requires relog. COM codes are checked against the LFSO
			// range first and the CR range second, so a code defined in both is judged by the LFSO
			// list alone.
			if (ex is ConnectionException)
			{
				return true;
			}
			var comException = ex as COMException;
			if (comException != null)
			{
				if (ScanningResult.IsLFSOError(comException))
				{
					// The error code is shifted by the LFSO offset to get the enum value; only the
					// codes listed below require relog.
					var scanningLfsoErrorEnum = (ScanningLfsoErrorEnum)(int)(comException.ErrorCode - 2147745792L);
					switch (scanningLfsoErrorEnum)
					{
					case ScanningLfsoErrorEnum.InvalidConnection:
					case ScanningLfsoErrorEnum.NoConnectionSet:
					case ScanningLfsoErrorEnum.CouldNotConnect:
					case ScanningLfsoErrorEnum.NoResponse:
					case ScanningLfsoErrorEnum.OperationTimedOut:
					case ScanningLfsoErrorEnum.BadResponse:
						return true;
					}
					return false;
				}
				if (ScanningResult.IsHttpServError(comException))
				{
					// Uses the same shift as ScanningConverter.ConvertToCrError; only the CR codes
					// listed below require relog.
					var scanningCrErrorEnum = (ScanningCrErrorEnum)(int)(comException.ErrorCode - 3221487616L);
					switch (scanningCrErrorEnum)
					{
					case ScanningCrErrorEnum.LFCR_E_DATABASE:
					case ScanningCrErrorEnum.LFCR_E_BAD_AUTH:
					case ScanningCrErrorEnum.LFCR_E_UNKNOWN:
					case ScanningCrErrorEnum.LFCR_E_INVALID_SESSION:
					case ScanningCrErrorEnum.LFCR_E_DBCONN:
					case ScanningCrErrorEnum.LFCR_E_SESSION_TERMINATED:
					case ScanningCrErrorEnum.LFCR_WBEM_ERROR:
						return true;
					}
					return false;
				}
			}
			return false;
		}
		private static bool IsHttpServError(COMException exception)
		{
			int errorCode = (int)(exception.ErrorCode - 3221487616L);
			// A code counts as a CR error only when its shifted value is a defined
			// ScanningCrErrorEnum member; IsLFSOError applies the same test to its own range.
			return Enum.IsDefined(typeof(ScanningCrErrorEnum), errorCode);
		}
		private static bool IsLFSOError(COMException exception)
		{
			int errorCode = (int)(exception.ErrorCode - 2147745792L);
			return Enum.IsDefined(typeof(ScanningLfsoErrorEnum), errorCode);
		}
		public override string ToString()
		{
			if (this.success)
			{
				return StringTable.GetString("SUCCESS");
			}
            return StringTable.GetString("FAILED_ERROR_COUNT_EQUALS") + " " + this.errors.Count.ToString();
		}
		/// <summary>
		/// Writes the success state, the flags, the error count and each error's text, then calls
		/// OnFormatReturnValue so that subclasses can append more.
		/// </summary>
		internal void FormatResultForDebugOutput(StringBuilder debugMessage)
		{
            debugMessage.AppendFormat(StringTable.GetString("SUCCESS_PROMPT_X_FORMATTER"), success);
			debugMessage.AppendLine();
            debugMessage.AppendFormat(StringTable.GetString("FLAGS_PROMPT_X_FORMATTER"), flags);
			debugMessage.AppendLine();
            debugMessage.AppendFormat(StringTable.GetString("X_ERRORS_FORMATTER"), errors.Count);
			debugMessage.AppendLine();
			foreach (ScanningError current in this.errors)
			{
				debugMessage.AppendLine(current.ToString());
			}
			this.OnFormatReturnValue(debugMessage);
		}
		protected virtual void OnFormatReturnValue(StringBuilder debugMessage)
		{
		}
	}
}
