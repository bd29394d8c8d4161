/*
 * Builds one node for a tree view from a location, a device or a configuration, copying only the
 * fields that source has and setting an icon name for each kind. hasChildren, expanded and
 * selected hold view state.
 */
using System;

namespace QUAVERIA.Rest.Model.V1
{
    public class LocationTree
    {
        public int id { get; set; }
        public int? parentId { get; set; }

        public string access { get; set; }
        public string deviceId { get; set; }
        public bool config { get; set; }
        public string deviceType { get; set; }
        public AlarmEnum? alarmFlags { get; set; }

        public string name { get; set; }
        public string address { get; set; }
        public string comment { get; set; }

        public string icon { get; set; }

        /// <summary>
        /// Location nodes are the only kind that this code marks as having children.
        /// </summary>
        public LocationTree(LocationResponse resp)
        {
            access = resp.access;
            address = resp.address;
            comment = resp.comment;
            name = resp.name;
            id = resp.id;
            if (resp.parentId != null) parentId = resp.parentId;
            hasChildren = true;
            icon = "location";
        }

        /// <summary>
        /// Device nodes use the device id as their name and sit under the device's location id.
        /// </summary>
        public LocationTree(DeviceRegistration device, string access)
        {
            this.access = access;
            this.deviceId = device.deviceId;
            this.deviceType = device.deviceType;
            name = device.deviceId;
            comment = device.comment;
            parentId = device.locationId;
            icon = "device";
        }

        /// <summary>
        /// Config nodes get a fixed ADMIN access and a comment naming the device type, or all types
        /// when it is null or empty.
        /// </summary>
        public LocationTree(int parentId, ConfigurationModel config)
        {
            this.access = "ADMIN";
            this.parentId = parentId;
            deviceType = config.deviceType;
            if (!String.IsNullOrEmpty(config.deviceType))
                comment = "Device Type: " + deviceType;
            else
                comment = "All device types";
            name = "Config";
            this.config = true;
            icon = "config";
        }

        /// <summary>
        /// Chosen over the previous constructor only when the argument's static type is
        /// ConfigurationOverrideModel. A null alarmFlags prints as an empty string, leaving the
        /// comment ending in "Alarms: ".
        /// </summary>
        public LocationTree(int parentId, ConfigurationOverrideModel config)
        {
            this.access = "ADMIN";
            this.parentId = parentId;
            deviceType = config.deviceType;
            alarmFlags = config.alarmFlags;
            if (!String.IsNullOrEmpty(config.deviceType))
                comment = "Device Type: " + deviceType;
            else
                comment = "All device types";
            comment += ". Alarms: " + config.alarmFlags.ToString();
            name = "Config";
            this.config = true;
            icon = "config";
        }

        // ui state
        public bool hasChildren { get; set; }
        public bool expanded { get; set; }
        public bool selected { get; set; }
    }
}
