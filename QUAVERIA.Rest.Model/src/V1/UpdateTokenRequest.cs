namespace QUAVERIA.Rest.Model.V1
{
    /// <summary>
    /// Request model for the Add/Update/Remove Token REST svcs. 
    /// </summary>
    public class UpdateTokenRequest
    {
        /// <summary>
        /// Required. MUST be "APN" (Apple) or "GCM" (Google).
        /// </summary>
        public string tokenType { get; set; }
        /// <summary>
        /// Required. The push notification token given to the device by the application.
        /// </summary>
        public string token { get; set; }
    }
}
