/*
 * Checks two model helpers on plain values, with no app or backend:
 * DeviceDataResponse.GetAlarmList, which turns a device's readings into alarm periods per flag,
 * and the LocationTree constructors, which make tree nodes from a location, a device or a
 * configuration. Readings are built at whole hours after a fixed T0, so the expected times and
 * MM/dd HH:mm descriptions can be written out by hand.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using QUAVERIA.Rest.Model;
using QUAVERIA.Rest.Model.V1;
using Xunit;

namespace QUAVERIA.Tests
{
    public class ModelTests
    {
        /// <summary>
        /// Hour 0 of every reading; hour 5 prints as 13:00 in the descriptions below.
        /// </summary>
        static readonly DateTime T0 = new DateTime(2026, 3, 5, 8, 0, 0);

        /// <summary>
        /// Only the timestamp and flags are set; mc and battery stay null.
        /// </summary>
        static DeviceDataResponse Reading(int hour, AlarmEnum flags) =>
            new DeviceDataResponse { timestamp = T0.AddHours(hour), alarmFlags = flags };

        [Fact]
        public void GetAlarmList_WorksOutAlarmPeriodsFromReadings()
        {
            // Given oldest first: the list is sorted newest first in place.
            var readings = new List<DeviceDataResponse>
            {
                Reading(0, AlarmEnum.MC), Reading(1, AlarmEnum.None), Reading(2, AlarmEnum.MC | AlarmEnum.Battery),
                Reading(3, AlarmEnum.MC), Reading(4, AlarmEnum.None), Reading(5, AlarmEnum.Battery),
            };
            var alarms = DeviceDataResponse.GetAlarmList(readings);

            Assert.Equal(Enumerable.Range(0, 6).Reverse().Select(h => T0.AddHours(h)), readings.Select(r => r.timestamp));
            // Read newest first: Battery at hour 5 is still running; MC at hours 2 and 3 ends at
            // hour 4; Battery at hour 2 alone ends at hour 3; MC at hour 0 ends at hour 1 with no
            // older reading to show its start.
            Assert.Equal(new[] { AlarmEnum.Battery, AlarmEnum.MC, AlarmEnum.Battery, AlarmEnum.MC }, alarms.Select(a => a.alarmFlag));
            // Still running: no end.
            Assert.Equal(T0.AddHours(5), alarms[0].startTime);
            Assert.Null(alarms[0].endTime);
            Assert.Equal("Battery alarm", alarms[0].title);
            // A running period prints as its start and a dash.
            Assert.Equal("03/05 13:00-", alarms[0].description);
            // Two flags in one reading: two periods, each closed at its own reading.
            Assert.Equal((T0.AddHours(2), T0.AddHours(4)), (alarms[1].startTime.Value, alarms[1].endTime.Value));
            Assert.Equal((T0.AddHours(2), T0.AddHours(3)), (alarms[2].startTime.Value, alarms[2].endTime.Value));
            Assert.Equal("Moisture Code alarm", alarms[1].title);
            // Hours 2 to 4 print as 10:00 to 12:00.
            Assert.Equal("03/05 10:00-03/05 12:00", alarms[1].description);
            // Began before the oldest reading: no start.
            Assert.Null(alarms[3].startTime);
            Assert.Equal("-03/05 09:00", alarms[3].description);

            // The second argument moves starts and ends earlier by that many minutes, here 10.
            var shifted = DeviceDataResponse.GetAlarmList(readings, 10);
            Assert.Equal(T0.AddHours(5).AddMinutes(-10), shifted[0].startTime);
            Assert.Equal(T0.AddHours(4).AddMinutes(-10), shifted[1].endTime);
        }

        [Fact]
        public void LocationTree_BuildsNodesForLocationsDevicesAndConfigurations()
        {
            var location = new LocationTree(new LocationResponse { id = 2, parentId = 1, name = "Drying Room", comment = "Ground floor", access = PermissionStrings.ACCESS });
            var device = new LocationTree(new DeviceRegistration { deviceId = "MC-1001", locationId = 2, deviceType = "MC", comment = "East wall" }, PermissionStrings.ALARM);
            var typed = new LocationTree(2, new ConfigurationModel { deviceType = "MC" });
            var anyType = new LocationTree(2, new ConfigurationModel());
            var overriding = new LocationTree(2, new ConfigurationOverrideModel { deviceType = "MC", alarmFlags = AlarmEnum.MC | AlarmEnum.Battery });

            // A location takes its parent from parentId and is marked as having children; a device
            // takes its parent from locationId and is not.
            Assert.Equal(("Drying Room", "Ground floor", "location", "ACCESS", 1, true), (location.name, location.comment, location.icon, location.access, location.parentId, location.hasChildren));
            Assert.Equal(("MC-1001", "East wall", "device", "ALARM", 2, false), (device.name, device.comment, device.icon, device.access, device.parentId, device.hasChildren));
            // A configuration node takes its parent from the first argument, with name Config,
            // icon config and ADMIN access; its comment names the device type, or All device types
            // when none is set.
            Assert.Equal(("Config", "Device Type: MC", "config", "ADMIN", 2, true), (typed.name, typed.comment, typed.icon, typed.access, typed.parentId, typed.config));
            Assert.Equal("All device types", anyType.comment);
            // An override adds its alarm flags to the comment as the enum prints them and keeps
            // them on the node.
            Assert.Equal(("Device Type: MC. Alarms: MC, Battery", AlarmEnum.MC | AlarmEnum.Battery), (overriding.comment, overriding.alarmFlags));
            Assert.Equal(("Config", "config", "ADMIN", 2, true), (overriding.name, overriding.icon, overriding.access, overriding.parentId, overriding.config));
        }
    }
}
