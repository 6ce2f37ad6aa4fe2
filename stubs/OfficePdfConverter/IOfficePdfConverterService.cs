// Stand-in for the office document converter's service contract: operations started and polled by name and ID.
using System.Collections.Generic;

namespace OfficePdfConverter
{
    public interface IOfficePdfConverterService
    {
        /// <summary>Returns OperationID on success, or ErrorMessage on failure.</summary>
        Dictionary<string, string> BeginOperation(string name, Dictionary<string, string> options);

        /// <summary>State is Running or Done; a failed operation returns ErrorMessage.</summary>
        Dictionary<string, string> GetOperationStatus(string operationId);
    }
}
