/*
 * Location fields for registration: an optional parent id, name, address and comment.
 */
namespace QUAVERIA.Rest.Model.V1
{
    public class LocationRegistration
    {
        public int? parentId { get; set; }
        public string name { get; set; }
        public string address { get; set; }
        public string comment { get; set; }
    }
}
