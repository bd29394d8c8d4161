using System;

namespace QUAVERIA.Rest.Model
{
    /// <summary>
    /// Bit field reporting actions when alarms occur on the device
    /// </summary>
    [Flags]
    public enum ReportEnum
    {
        /// <summary>
        /// No effect at device, it will stay silent and not flash
        /// </summary>
        None = 0,
        /// <summary>
        /// Device will beep as appropriate for specific device type
        /// </summary>
        Beep = 1,
        /// <summary>
        /// Device will flash its LEDs or LCD as appropriate for device type
        /// </summary>
        Led = 2,
        /// <summary>
        /// Device will initiate a report upon any specified event.
        /// (for example when its MC exceeds threshold)
        /// </summary>
        Report = 4,
        /// <summary>
        /// Combined value on all actions
        /// </summary>
        All = 15
    }
}
