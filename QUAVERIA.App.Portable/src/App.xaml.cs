/*
 * Starts the app with two registered data stores and a navigation root that shows alerts sent
 * through MessagingCenter. ShowDeviceAsync rebuilds that stack for one device, walking its parent
 * locations up to the top.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using QUAVERIA.App.Portable.Views;
using QUAVERIA.App.Portable.Services;
using QUAVERIA.App.Portable.Api;
using QUAVERIA.App.Portable.Helpers;

namespace QUAVERIA.App.Portable
{
	public partial class App : Application
	{
		public App()
		{
			InitializeComponent();

			DependencyService.Register<LocationDataStore>();
			DependencyService.Register<DeviceDataStore>();

			SetMainPage();
		}

		public static void SetMainPage()
		{
			Current.MainPage = new NavigationPage(new ItemsPage());
            // The dialog is awaited, so alert.OnCompleted runs only after the user dismisses it.
            MessagingCenter.Subscribe<MessagingCenterAlert>(Current.MainPage, "message", async (alert) => {
				await Current.MainPage.DisplayAlert(alert.Title, alert.Message, alert.Cancel);
				alert.OnCompleted?.Invoke();
			});
		}

		public async Task ShowDeviceAsync(string deviceId)
		{

			var navigation = (NavigationPage)Current.MainPage;
			// Popping first places the rebuilt pages directly above the root.
			await navigation.PopToRootAsync();

			var pages = new List<Page>();

			var device = await ApiCall.GetDeviceAsync(deviceId);
			pages.Add(new DevicePage(LocationDataStore.ConvertItem(device)));

			int? current_location_id = device.locationId;
            while (current_location_id != null)
            {
                var location = await ApiCall.GetLocationAsync((int)current_location_id);
                // Inserting at the front orders parents first: a device in location 5 whose parent
                // 2 has no parent yields Items(2), Items(5), Device.
                pages.Insert(0, new ItemsPage(LocationDataStore.ConvertItem(location)));
                current_location_id = location.parentId;
            }

            foreach (var page in pages)
            {
                // Only the final device push is animated.
                await navigation.PushAsync(page, page is DevicePage);
            }
		}
	}
}
