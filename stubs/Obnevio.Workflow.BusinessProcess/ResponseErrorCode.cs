// Stand-in for the workflow client SDK: the outcome of a request to the workflow server.
namespace Obnevio.Workflow.BusinessProcess
{
    public enum ResponseErrorCode
    {
        NoError = 0,
        ServerUnavailable = 1
    }
}
