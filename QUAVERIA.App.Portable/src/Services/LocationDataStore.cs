/*
 * Builds the rows for one level of the location tree from API calls. Id 0 is the root level:
 * active alarms are listed first, then the root locations, and no devices. Any other id lists that
 * location's child locations and then its devices. Each kind of response becomes an Item through
 * its own ConvertItem overload. Alarm rows get a red title, an IsAlarm flag and an icon chosen
 * from their flags.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using QUAVERIA.App.Portable.Api;
using QUAVERIA.App.Portable.Models;
using QUAVERIA.Rest.Model.V1;
using static QUAVERIA.App.Portable.Api.ApiCall;
using QUAVERIA.Rest.Model;

namespace QUAVERIA.App.Portable.Services
{
    public class LocationDataStore : IDataStore<Item, int>
    {
        public async Task<List<Item>> GetItemsAsync(int locationId)
        {
            var items = new List<Item>();
            // At the root the method returns early, so the device lookup below runs only for a
            // nonzero id.
            if (locationId == 0)
            {
                foreach (var x in await GetAlarms())
                    items.Add(ConvertItem(x));
                foreach (var x in await GetRootLocationsAsync())
                    items.Add(ConvertItem(x));
                return items;
            }
            else
                foreach (var x in await GetLocationsAsync(locationId))
                    items.Add(ConvertItem(x));

            foreach (var x in await GetDevicesAsync(locationId))
                items.Add(ConvertItem(x));

            return items;
        }

        private Item ConvertItem(ActiveAlarmModel response)
        {
            var item = new Item();
            // The name combines the alarm name built from the flags with the device id.
            item.Name = $"{DeviceDataResponse.AlarmName(response.alarmFlags)} alarm on {response.deviceId}";
            // The start time is shifted by the local standard offset and shown with a trailing
            // dash. A start of 23:30 UTC with an offset of +120 minutes shows as 01:30 on the next
            // day.
            item.Comment = response.started.AddMinutes(TimeZoneInfo.Local.BaseUtcOffset.TotalMinutes).ToString("MM/dd HH:mm") + "-";
            item.IsAlarm = true;
            item.IsItem = false;
            item.TitleColor = "#d6282d";
            item.DeviceId = response.deviceId;
            item.ImageSource = GetAlarmImageSource(response.alarmFlags);
            return item;
        }

        public static String GetAlarmImageSource(AlarmEnum alarm)
        {
            // MC is tested before Battery, so an alarm with both flags gets moisture.png. Any flag
            // set without either of these two gets custom.png.
            if ((alarm & AlarmEnum.MC) == AlarmEnum.MC)
                return "moisture.png";
            if ((alarm & AlarmEnum.Battery) == AlarmEnum.Battery)
                return "battery.png";
            else
                return "custom.png";
        }

        /// <summary>
        /// Device rows carry only the device id and comment, and LocationId keeps its default.
        /// </summary>
        public static Item ConvertItem(DeviceRegistration response)
        {
            return new Item
            {
                Name = response.deviceId,
                Comment = response.comment,
                DeviceId = response.deviceId,
                ImageSource = "sensor.png"
            };
        }
        /// <summary>
        /// Location rows keep the location id that a child list later queries with.
        /// </summary>
        public static Item ConvertItem(LocationResponse response)
        {
            return new Item
            {
                Name = response.name,
                Address = response.address,
                Comment = response.comment,
                LocationId = response.id,
                ImageSource = "location.png"
            };
        }
    }

}
