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
        static readonly DateTime T0 = new DateTime(2026, 3, 5, 8, 0, 0);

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
            Assert.Equal(new[] { AlarmEnum.Battery, AlarmEnum.MC, AlarmEnum.Battery, AlarmEnum.MC }, alarms.Select(a => a.alarmFlag));
            // Still running: no end.
            Assert.Equal(T0.AddHours(5), alarms[0].startTime);
            Assert.Null(alarms[0].endTime);
            Assert.Equal("Battery alarm", alarms[0].title);
            Assert.Equal("03/05 13:00-", alarms[0].description);
            // Two flags in one reading: two periods, each closed at its own reading.
            Assert.Equal((T0.AddHours(2), T0.AddHours(4)), (alarms[1].startTime.Value, alarms[1].endTime.Value));
            Assert.Equal((T0.AddHours(2), T0.AddHours(3)), (alarms[2].startTime.Value, alarms[2].endTime.Value));
            Assert.Equal("Moisture Code alarm", alarms[1].title);
            Assert.Equal("03/05 10:00-03/05 12:00", alarms[1].description);
            // Began before the oldest reading: no start.
            Assert.Null(alarms[3].startTime);
            Assert.Equal("-03/05 09:00", alarms[3].description);

            var shifted = DeviceDataResponse.GetAlarmList(readings, 10);
            Assert.Equal(T0.AddHours(5).AddMinutes(-10), shifted[0].startTime);
            Assert.Equal(T0.AddHours(4).AddMinutes(-10), shifted[1].endTime);
        }
    }
}
