/*
 * Adds a numeric id and an access string to the registration fields.
 */
namespace QUAVERIA.Rest.Model.V1
{
    public class LocationResponse : LocationRegistration
    {
        public int id { get; set; }
        public string access { get; set; }
    }
}
