/*
 * Backs the chart page for one device. LoadItemsCommand fetches a month of readings once and fills
 * both Data and Alarms from that same response list. IsBusy keeps a second load from starting
 * while one is running. Any failure is reported as an alert sent through MessagingCenter under the
 * "message" key.
 */
using System;
using QUAVERIA.App.Portable.Helpers;
using QUAVERIA.App.Portable.Models;
using QUAVERIA.App.Portable.Services;
using Xamarin.Forms;
using QUAVERIA.Rest.Model.V1;
using System.Threading.Tasks;

namespace QUAVERIA.App.Portable.ViewModels
{
    public class DeviceChartViewModel : BaseViewModel
    {
        /// <summary>
        /// The store is looked up through DependencyService on every access, not cached.
        /// </summary>
        public IDataStore<DeviceDataResponse, string> DataStore => DependencyService.Get<IDataStore<DeviceDataResponse, string>>();
        public ObservableRangeCollection<ChartItem> Data { get; set; }
        public ObservableRangeCollection<AlarmItem> Alarms { get; set; }
        public Item Item { get; set; }
        public Command LoadItemsCommand { get; set; }
        public DeviceChartViewModel(Item item)
        {
            this.Item = item;
            Title = item.Name;
            Data = new ObservableRangeCollection<ChartItem>();
            Alarms = new ObservableRangeCollection<AlarmItem>();
            LoadItemsCommand = new Command(async () => await ExecuteLoadItemsCommand());
        }

        async Task ExecuteLoadItemsCommand()
        {
            // A call that arrives during a load returns at once instead of queuing.
            if (IsBusy)
                return;

            IsBusy = true;

            try
            {
                // The fetch comes before either collection is cleared. If the request fails, the
                // previous chart and alarms stay shown.
                var deviceData = await DataStore.GetItemsAsync(Item.DeviceId);
                Data.Clear();
                var chartData = DeviceDataStore.ConvertChartItems(deviceData);
                Data.ReplaceRange(chartData);
                Alarms.Clear();
                // Alarms are derived from the same readings as the chart, so both views always
                // cover the same period.
                var alarmData = DeviceDataStore.ConvertAlarmItems(deviceData);
                Alarms.ReplaceRange(alarmData);
            }
            catch (Exception)
            {
                MessagingCenter.Send(new MessagingCenterAlert
                {
                    Title = "Error",
                    Message = "Unable to load device data.",
                    Cancel = "OK"
                }, "message");
            }
            finally
            {
                IsBusy = false;
            }
        }
    }
}
