namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// represents a text extract work item
    /// </summary>
	internal interface ITextExtractEntry
    {
        /// <summary>
        /// start text extract
        /// </summary>
        void startTextExtract(object data);
        /// <summary>
        /// fail text extract
        /// </summary>
        /// <param name="message">Fail message</param>
        void failTextExtract(string message); 
        /// <summary>
        /// Cancel text extract
        /// </summary>
        void cancelTextExtract();

        /// <summary>
        /// Gets the current extract state
        /// </summary>
        ExtractState CurrentExtractState { get; }
        /// <summary>
        /// Gets the current index within the list of document ids being processed
        /// </summary>
        int CurrentImportIndex { get; }
        /// <summary>
        /// Gets the completion percentage
        /// </summary>
        int CompletionPercentage { get; }
        /// <summary>
        /// Gets the error message
        /// </summary>
        string ErrorMessage { get; }
        /// <summary>
        /// Gets the process id
        /// </summary>
        int ProcessID { get; }
        /// <summary>
        /// gets the internal connection object
        /// </summary>
        object InternalObject { get; }
        /// <summary>
        /// Gets the list of document ids processed
        /// </summary>
        int[] DocumentIds { get; }
        /// <summary>
        /// gets the token (guid for the current operation)
        /// </summary>
        string Token { get; }
    }
}
