using System.Linq;

namespace QUAVERIA.Rest.Model.V1
{
    /// <summary>
    /// Links a device to a location by id.
    /// </summary>
    public class DeviceRegistration
    {
        public int locationId { get; set; }
        public string deviceId { get; set; }
        public string deviceType { get; set; }
        public string comment { get; set; }

        /// <summary>
        /// The base firmware version of the device was first manufactured with.
        /// This field is expected to be empty when calling this API from a web application. Will only 
        /// be filled in if the request came from a device itself (for example when the device uses auto-registration)
        /// </summary>
        public string version { get; set; }
    }
}
