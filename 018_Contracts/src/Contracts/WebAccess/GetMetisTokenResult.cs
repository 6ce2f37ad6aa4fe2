/*
 * Response shape holding a token string and an error string.
 */
using Newtonsoft.Json;

namespace Contracts.WebAccess
{
    public class GetMetisTokenResult
    {
        //{
        //    "token":"eyJ..."
        //}

        public string token { get; set; }
        public string error { get; set; }
    }
}
