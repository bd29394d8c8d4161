/*
 * Bindable chart sample made of a timestamp, two nullable readings and an integer alarm value,
 * with each setter passing through the inherited SetProperty.
 */
using System;
using QUAVERIA.App.Portable.Helpers;

namespace QUAVERIA.App.Portable.Models
{
    public class ChartItem : BaseDataObject
    {
        DateTime timestamp;
        public DateTime Timestamp
        {
            get { return timestamp; }
            set { SetProperty(ref timestamp, value); }
        }

        /// <summary>
        /// Nullable, so a sample can exist without a battery reading.
        /// </summary>
        double? battery;
        public double? Battery
        {
            get { return battery; }
            set { SetProperty(ref battery, value); }
        }

        double? mc;
        public double? MC
        {
            get { return mc; }
            set { SetProperty(ref mc, value); }
        }

        int customAlarm2;
        public int CustomAlarm2
        {
            get { return customAlarm2; }
            set { SetProperty(ref customAlarm2, value); }
        }
    }
}
