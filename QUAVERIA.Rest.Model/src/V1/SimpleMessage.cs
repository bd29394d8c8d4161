namespace QUAVERIA.Rest.Model.V1
{
    /// <summary>
    /// A string containing a simple message for the user's consumption
    /// </summary>
    public class SimpleMessage
    {
        /// <summary>
        /// Meant to be shown to the user as it is.
        /// </summary>
        public string message { get; set; }
    }
}
