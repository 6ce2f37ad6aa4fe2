using System;
using System.Text;

namespace Obnevio.WebAccess.Common.Scanning
{
    /// <summary>
    /// A ScanningResult carrying one typed value. On failure Result holds default(T).
    /// </summary>
    public class ScanningDataResult<T> : ScanningResult
    {
        #region Private Members

        private T result;

        #endregion Private Members

        #region Constructor(s)

        /// <summary>
        /// The parameterless constructor leaves the base success state to ScanningResult's own
        /// default.
        /// </summary>
        public ScanningDataResult()
        {
            result = default(T);
        }

        public ScanningDataResult(T result) : base(true)
        {
            this.result = result;
        }

        public ScanningDataResult(Exception ex)
            : base(ex)
        {
            result = default(T);
        }

        #endregion Constructor(s)

        #region Object Properties

        public T Result
        {
            get { return this.result; }
            set { this.result = value; }
        }

        #endregion Object Properties

        #region System.Object Overridden Methods

        public override string ToString()
        {
            if (result != null)
            {
                return result.ToString();
            }
            return string.Empty;
        }

        /// <summary>
        /// Writes the result through the shared debug formatter in place of the base output.
        /// </summary>
        protected override void OnFormatReturnValue(StringBuilder debugMessage)
        {

            debugMessage.Append("Result: ");
            ScanningDebug.FormatParameterValue(debugMessage, result);
        }

        #endregion System.Object Overridden Methods
    }
}
