/*
 * Serializable pair of an integration's URL and whether it is enabled.
 */
using System;

namespace Contracts.WebAccess
{
    [Serializable()]
    public class IntegrationInfo
    {
        public string url { get; set; }
        public bool enabled { get; set; }
    }
}
