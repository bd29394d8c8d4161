using System;

namespace QUAVERIA.Rest.Model
{
    /// <summary>
    /// Each Alarm enum represents a Bit flat set in the alarm byte transmitted in the device's message.
    /// These can be added, subtracted, and logically ANDed.
    /// Example: AlarmEnum.All &amp; AlarmEnum.Battery = returns the value of the battery flag
    /// </summary>
    [Flags]
    public enum AlarmEnum
    {
        /// <summary>
        /// No alarm
        /// </summary>
        None = 0,
        /// <summary>
        /// If the MC is too high
        /// </summary>
        MC = 1,
        /// <summary>
        /// If the battery is too low
        /// </summary>
        Battery = 2,
        /// <summary>
        /// If the custom threshold 1 was trigged 
        /// </summary>
        Custom1 = 4,
        /// <summary>
        /// If the custom threshold 2 was trigged
        /// </summary>
        Custom2 = 8,
        /// <summary>
        /// Combined representation of all alarms
        /// </summary>
        All = 0xFFFF
    }
}
