namespace QUAVERIA.Rest.Model.V1
{
    /// <summary>
    /// The response to a successful login or update. Contains an API key used to authenticate access 
    /// for all future PA2 API requests
    /// </summary>
    public class ApiKeyResponse
    {
        /// <summary>
        /// Sent with later requests to authenticate them.
        /// </summary>
        public string apiKey { get; set; }
    }
}
