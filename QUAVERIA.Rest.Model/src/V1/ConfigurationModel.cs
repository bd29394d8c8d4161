/*
 * Device configuration settings in which every value is nullable, so each can be left unset; the
 * override variant adds an optional alarm flag set to the same fields.
 */
namespace QUAVERIA.Rest.Model.V1
{
    public class ConfigurationModel
    {
        public string deviceType { get; set; }

        public int? monitorInterval { get; set; }
        public int? mcMonitorInterval { get; set; }
        public int? reportCycles { get; set; }

        public double? mcThreshold { get; set; }
        public int? mcCycles { get; set; }

        public double? batteryThreshold { get; set; }

        public string ssid { get; set; }
        public string wifiPassword { get; set; }

        public bool? beepEnable { get; set; }
        public bool? ledEnable { get; set; }

        public ReportEnum? onCustomEvent { get; set; }
        public ReportEnum? onMcEvent { get; set; }
        public ReportEnum? onBatteryEvent { get; set; }
    }

    /// <summary>
    /// LocationTree has a separate constructor for this type that also shows alarmFlags in the node
    /// comment.
    /// </summary>
    public class ConfigurationOverrideModel : ConfigurationModel
    {
        public AlarmEnum? alarmFlags { get; set; }
    }
}
