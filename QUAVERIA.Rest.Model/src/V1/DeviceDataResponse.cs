/*
 * Carries one device reading (time, battery, MC, alarm bits) and turns a series of readings into
 * alarm intervals. GetAlarmList sorts readings newest first and walks back in time with a list of
 * open alarms. It sets each interval's end when a flag first appears and its start when an older
 * reading drops that flag. AlarmData renders an interval as a title from AlarmName and a
 * time-range description.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace QUAVERIA.Rest.Model.V1
{
    public class DeviceDataResponse
    {
        /// <summary>
        /// Single flags tested on each reading; their order sets the order of alarms that start on
        /// the same reading.
        /// </summary>
        private readonly static AlarmEnum[] alarmFlagList = {
                AlarmEnum.MC,
                AlarmEnum.Battery,
                AlarmEnum.Custom1,
                AlarmEnum.Custom2 
            };

        public class AlarmData
        {
            public string deviceId { get; set; }
            public AlarmEnum alarmFlag { get; set; }
            public DateTime? startTime { get; set; }
            public DateTime? endTime { get; set; }

            public string title
            {
                get
                {
                    if (deviceId != null) return AlarmName(alarmFlag) + " alarm on " + deviceId;
                    return AlarmName(alarmFlag) + " alarm";
                }
            }

            public string description
            {
                get
                {
                    string response = "";
                    // Both ends use the month/day hour:minute pattern; the dash appears if either
                    // end is known, and with no times the result is empty.
                    if (startTime != null) response += startTime.Value.ToString("MM/dd HH:mm");
                    if (startTime != null || endTime != null) response += "-";
                    if (endTime != null) response += endTime.Value.ToString("MM/dd HH:mm");
                    return response;
                }
            }
        }

        public DateTime timestamp { get; set; }
        public double? battery { get; set; }
        public double? mc { get; set; }
        public AlarmEnum? alarmFlags { get; set; }


        /// <summary>
        /// Only single flags get friendly names; combinations and None fall back to the enum name,
        /// such as "MC, Battery" for MC|Battery.
        /// </summary>
        public static string AlarmName(AlarmEnum alarm)
        {
            switch (alarm)
            {
                case AlarmEnum.Battery: return "Battery";
                case AlarmEnum.Custom1: return "Flood Sensor 1";
                case AlarmEnum.Custom2: return "Flood Sensor 2";
                case AlarmEnum.MC: return "Moisture Code";
                default: return alarm.ToString();
            }
        }


        public static List<AlarmData> GetAlarmList(List<DeviceDataResponse> list, int offset = 0)
        {
            // Sorts the caller's list in place, newest first, so the loop moves back in time.
            list.Sort(delegate(DeviceDataResponse a, DeviceDataResponse b)
            {
                return b.timestamp.CompareTo(a.timestamp);
            });
            List<AlarmData> response = new List<AlarmData>();
            List<AlarmData> openList = new List<AlarmData>();
            DateTime? prevTimestamp = null;
            foreach (var entry in list)
            {
                if (entry.alarmFlags != null)
                {
                    // Close out entries that are over
                    if (openList.Count > 0)
                    {
                        foreach (var openEntry in openList.ToArray())
                        {
                            // An alarm closes when an older reading with flags lacks its bit; its
                            // start becomes the newer reading just before. A None reading closes
                            // every open alarm.
                            if ((openEntry.alarmFlag & entry.alarmFlags) == AlarmEnum.None)
                            {
                                openEntry.startTime = prevTimestamp;
                                openList.Remove(openEntry);
                            }
                        }
                    }

                    // look for start of a new alarm
                    if (entry.alarmFlags != AlarmEnum.None)
                    {
                        foreach (var flag in alarmFlagList)
                        {
                            if (((flag & entry.alarmFlags) != AlarmEnum.None) &&
                                !openList.Exists(x => x.alarmFlag == flag))
                            {
                                // The end is the newer reading that lacked this flag, or null if
                                // the newest reading has it. Example: 12:00 none, 11:00 and 10:00
                                // Battery, 09:00 none give one Battery alarm from 10:00 to 12:00.
                                var newAlarm = new AlarmData
                                {
                                    alarmFlag = flag,
                                    endTime = prevTimestamp,
                                };
                                response.Add(newAlarm);
                                openList.Add(newAlarm);
                            }
                        }
                    }
                }
                // Null-flag readings skip both steps but still move this marker; an offset of 60
                // turns 12:00 into 11:00.
                prevTimestamp = entry.timestamp.AddMinutes(-offset);
            }
            return response;
        }
    }
}
