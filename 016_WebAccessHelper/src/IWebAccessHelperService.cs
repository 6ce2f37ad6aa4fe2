/*
 * Declares the WCF contract for this helper: a client checks the helper's status, starts a named
 * operation that returns an ID, then polls, cancels or adjusts that operation by ID, and finally
 * asks the process to exit.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;

namespace WebAccessHelper
{
    // Define a service contract. 
    [ServiceContract()]
    public interface IWebAccessHelperService
    {
        [OperationContract()]
        Dictionary<String, String> GetHelperStatus();

        [OperationContract()]
        Dictionary<String, String> BeginOperation(String name, Dictionary<String, String> options);

        [OperationContract()]
        Dictionary<String, String> GetOperationStatus(String operationId);

        [OperationContract()]
        void CancelOperation(String operationId);

        [OperationContract()]
        void SetOperationParameter(String operationId, String key, String value);

        [OperationContract()]
        void Exit();

    }
}
