/*
 * Builds a device's tabbed page: one view model created from the item feeds a moisture chart, a
 * battery chart and an alarm list, each given its tab icon.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using QUAVERIA.App.Portable.Models;
using QUAVERIA.App.Portable.ViewModels;

namespace QUAVERIA.App.Portable.Views {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DevicePage : TabbedPage {
        public DevicePage(Item item) {
			InitializeComponent ();

			// Sharing this instance lets one load fill every tab.
			var viewModel = new DeviceChartViewModel (item);
			Title = viewModel.Title;

			Children.Add (SetTabIcon (new DeviceChartPage.Moisture (viewModel), "moisture_tab.png"));
			Children.Add (SetTabIcon (new DeviceChartPage.Battery (viewModel), "battery_tab.png"));
			Children.Add (SetTabIcon (new DeviceAlarmList (viewModel), "alarm_tab.png"));



		}
		private Page SetTabIcon(Page page, string imageSource) {
			// The implicit string conversion makes the file name a tab icon; the page is returned
			// unwrapped.
			page.Icon = imageSource;
			return page;
		}


	}
}
