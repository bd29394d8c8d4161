/*
 * Base model that stamps every new instance with a fresh GUID string as its Id and carries
 * timestamp and version fields that the shown code never sets.
 */
using System;
using QUAVERIA.App.Portable.Helpers;

namespace QUAVERIA.App.Portable.Models
{
    public class BaseDataObject : ObservableObject
    {
        public BaseDataObject()
        {
            Id = Guid.NewGuid().ToString();
        }

        public string Id { get; set; }
        public DateTimeOffset CreatedAt { get; set; }
        public DateTimeOffset UpdatedAt { get; set; }
        public string AzureVersion { get; set; }
    }
}
