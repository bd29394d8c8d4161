/*
 * Holds a device id, a start time and a combination of alarm bit flags.
 */
using System;

namespace QUAVERIA.Rest.Model.V1
{
    public class ActiveAlarmModel
    {
        public string deviceId { get; set; }
        public DateTime started { get; set; }
        public AlarmEnum alarmFlags { get; set; }
    }
}
