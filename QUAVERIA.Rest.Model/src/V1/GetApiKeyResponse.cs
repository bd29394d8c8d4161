/*
 * Describes a stored API key by its id, comment and timestamp.
 */
using System;

namespace QUAVERIA.Rest.Model.V1
{
    public class GetApiKeyResponse
    {
        public string keyId { get; set; }
        public string comment { get; set; }
        public DateTime timestamp { get; set; }
    }
}
