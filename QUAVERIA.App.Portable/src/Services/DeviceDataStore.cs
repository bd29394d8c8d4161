/*
 * Loads a device's readings for the last month and turns the response list into chart points and
 * alarm entries. GetItemsAsync only fetches. The two static Convert methods are then given that
 * list, and each maps its entries through a private convertItem overload chosen by argument type.
 * Alarm entries borrow their image name from LocationDataStore.GetAlarmImageSource, so both stores
 * pick alarm icons by the same rule.
 */
using System;
using System.Collections.Generic;
using QUAVERIA.App.Portable.Models;
using System.Threading.Tasks;
using QUAVERIA.App.Portable.Api;
using QUAVERIA.Rest.Model.V1;
using static QUAVERIA.App.Portable.Api.ApiCall;
using static QUAVERIA.Rest.Model.V1.DeviceDataResponse;

namespace QUAVERIA.App.Portable.Services
{
    public class DeviceDataStore : IDataStore<DeviceDataResponse, string>
    {
        public async Task<List<DeviceDataResponse>> GetItemsAsync(string deviceId)
        {
            // The window runs from one month before now up to now, in UTC on both ends.
            return await GetDeviceDataAsync(deviceId, DateTime.UtcNow.AddMonths(-1), DateTime.UtcNow);
        }
        public static List<ChartItem> ConvertChartItems(List<DeviceDataResponse> list)
        {
            var itemList = new List<ChartItem>();
            // Responses that carry neither value come back as null and are skipped, so the result
            // can be shorter than the input.
            foreach (var x in list)
            {
                var item = convertItem(x);
                if (item != null)
                {
                    itemList.Add(item);
                }
            }
            return itemList;
        }
            
            public static List<AlarmItem> ConvertAlarmItems(List<DeviceDataResponse> list)
            {
                var itemList = new List<AlarmItem>();
                // The alarm list is built from the whole response list. The negated local standard
                // offset is passed in minutes: for a zone two hours ahead of UTC, TotalMinutes is
                // 120 and -120 is sent.
                foreach (var x in DeviceDataResponse.GetAlarmList(list, (int)-TimeZoneInfo.Local.BaseUtcOffset.TotalMinutes))
                {
                    itemList.Add(DeviceDataStore.convertItem(x));
                }
                return itemList;
            }
            private static AlarmItem convertItem(AlarmData response)
            {
                return new AlarmItem
                {
                    Title = response.title,
                    Description = response.description,
                    ImageSource = LocationDataStore.GetAlarmImageSource(response.alarmFlag)
                };
            }
        /// <summary>
        /// A reading that lacks only one of the two values becomes 0.0 for that value. For example,
        /// mc 12.5 with battery null gives MC 12.5 and Battery 0.0.
        /// </summary>
        private static ChartItem convertItem(DeviceDataResponse response)
        {
            var item = new ChartItem();
            item.MC = response.mc;
            item.Battery = response.battery;
            item.Timestamp = response.timestamp;
            if (!item.MC.HasValue && !item.Battery.HasValue)
            {
                return null;
            }
            if (!item.MC.HasValue)
            {
                item.MC = 0.0;
            }
            if (!item.Battery.HasValue)
            {
                item.Battery = 0.0;
            }
            return item;
        }
    }
}
