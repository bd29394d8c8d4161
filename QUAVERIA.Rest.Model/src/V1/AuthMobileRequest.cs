using System;

namespace QUAVERIA.Rest.Model.V1
{
    /// <summary>
    /// Request model for the Authentication REST API
    /// </summary>
    public class AuthMobileRequest
    {
        /// <summary>
        /// Required. The user's QUAVERIA-PA2 user name
        /// </summary>
        public string userName { get; set; }
        /// <summary>
        /// Required if Token is not defined. The user's password, unencrypted.
        /// </summary>
        public string password { get; set; }
        /// <summary>
        /// Required. Type of token to associate to the user's push notification token, such as GCM, APN etc.
        /// </summary>
        public string tokenType { get; set; }
        /// <summary>
        /// Required if password is not defined. A previously registered API key that should be re-associated to the new push notification token.
        /// </summary>
        public string token { get; set; }
        /// <summary>
        /// Optional. A human-readable description to store along with the key, to aide in removing unused keys/tokens over time.
        /// </summary>
        public string comment { get; set; }
    }
}
