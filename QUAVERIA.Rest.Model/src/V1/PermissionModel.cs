namespace QUAVERIA.Rest.Model.V1
{
    /// <summary>
    /// Used to set location permissions for a user
    /// </summary>
    public class PermissionModel
    {
        public string userName { get; set; }
        /// <summary>
        /// Expected to hold one of the PermissionStrings values.
        /// </summary>
        public string permission { get; set; }
    }
}
