/*
 * Bindable list entry holding a location id, a device id and display details such as name,
 * address, comment, alarm flag, title color and image file name; every property setter goes
 * through the inherited SetProperty.
 */
using QUAVERIA.App.Portable.Helpers;

namespace QUAVERIA.App.Portable.Models
{
    public class Item : BaseDataObject
    {
        int locationId;
        public int LocationId
        { 
            get { return locationId; }
            set { SetProperty(ref locationId, value); }
        }

        string deviceId;
        public string DeviceId
        {
            get { return deviceId; }
            set { SetProperty(ref deviceId, value); }
        }

        /// <summary>
        /// Starts as an empty string rather than null, as does address below.
        /// </summary>
        string name = string.Empty;
        public string Name
        { 
            get { return name; }
            set { SetProperty(ref name, value); }
        }

        string address = string.Empty;
        public string Address
        {
            get { return address; }
            set { SetProperty(ref address, value); }
        }

        string comment;
        public string Comment
        {
            get { return comment; }
            set { SetProperty(ref comment, value); }
        }

        bool isAlarm;
        public bool IsAlarm
        {
            get { return isAlarm; }
            set { SetProperty(ref isAlarm, value); }
        }

        /// <summary>
        /// Starts as true unless a caller clears it.
        /// </summary>
        bool isItem = true;
        public bool IsItem
        {
            get { return isItem; }
            set { SetProperty(ref isItem, value); }
        }

        /// <summary>
        /// Hex RGB color string used as the default title color.
        /// </summary>
        string titleColor = "#4d4d4d";
        public string TitleColor
        {
            get { return titleColor; }
            set { SetProperty(ref titleColor, value); }
        }

        /// <summary>
        /// Default image is the file name location.png until a caller assigns another.
        /// </summary>
        string imageSource = "location.png";
        public string ImageSource
        {
            get { return imageSource; }
            set { SetProperty(ref imageSource, value); }
        }
    }
}
