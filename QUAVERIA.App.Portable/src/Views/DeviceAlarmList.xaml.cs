/*
 * Lists a device's alarms from the view model's Alarms collection and triggers loading on first
 * appearance.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using QUAVERIA.App.Portable.ViewModels;

namespace QUAVERIA.App.Portable.Views {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class DeviceAlarmList : ContentPage {

		DeviceChartViewModel viewModel;

		public DeviceAlarmList(DeviceChartViewModel model) {
			InitializeComponent();
			Title = "Alarms";
			BindingContext = viewModel = model;
			listView.ItemsSource = model.Alarms;
		}

		protected override void OnAppearing() {
			base.OnAppearing();
			// Keyed on Data, so once any page sharing this view model has loaded, no reload runs.
			if (viewModel.Data.Count == 0) {
				viewModel.LoadItemsCommand.Execute(null);
			}
		}
	}
}
