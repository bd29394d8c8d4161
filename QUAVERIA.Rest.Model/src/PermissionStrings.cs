namespace QUAVERIA.Rest.Model
{
    /// <summary>
    /// Use these to set the permissions fields in the various location/user model classes
    /// </summary>
    public static class PermissionStrings
    {
        /// <summary>
        /// These values are compared as exact strings, so case matters.
        /// </summary>
        public const string ACCESS = "ACCESS";
        public const string ADMIN = "ADMIN";
        public const string ALARM = "ALARM";
    }
}
