/*
 * Plots a device's time series in a Telerik chart, with one nested page type per measurement. The
 * base page listens to the view model's Data collection. On each change it rebinds every series,
 * rebuilds the vertical axis through an overridable factory and picks a time-axis scale from the
 * span of the data. Subclasses add their line series in their constructors, and the first
 * appearance with empty Data runs the load command.
 */
using QUAVERIA.App.Portable.Models;
using QUAVERIA.App.Portable.ViewModels;
using System.Linq;
using System.Collections.Specialized;
using Telerik.XamarinForms.Chart;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QUAVERIA.App.Portable.Views {
	public partial class DeviceChartPage : ContentPage {

		DeviceChartViewModel viewModel;

		public DeviceChartPage (DeviceChartViewModel model) {
			InitializeComponent ();

			Chart.BindingContext = this.BindingContext = viewModel = model;

			// Series added by subclass constructors have no ItemsSource until this handler first
			// runs.
			viewModel.Data.CollectionChanged += DataOnCollectionChanged;

		}

		void DataOnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) {
			// Changes that leave Data empty, such as a clear, keep the previous axes and bindings.
			if (viewModel.Data.Count > 0) {

				//Make sure the plot gets updated
				foreach (var series in Chart.Series) {
					((CartesianSeries)series).ItemsSource = null;
					((CartesianSeries)series).ItemsSource = viewModel.Data;
				}

				// A fresh axis on each change, built by the virtual factory so each subclass picks
				// its own labels.
				Chart.VerticalAxis = this.createNumericalAxis ();


				//Adjust the scale
				TimeInterval timePeriod; 
				string format;
				int step;

				// Span in hours from the first item's timestamp back to the last's; e.g. 48 hours
				// gives 48/24 = 2 days, under 5, so 12-hour steps labelled dd/MM HH:00.
				var range = viewModel.Data.First ().Timestamp.Subtract (viewModel.Data.Last ().Timestamp).TotalHours;
				// Under 4 hours, e.g. 3, ticks fall every 20 minutes; from 4 to under 24, every 4
				// hours.
				if (range < 4) {
					timePeriod = TimeInterval.Minutes;
					format = "HH:mm";
					step = 20;
				} else if (range < 24) {
					timePeriod = TimeInterval.Hours;
					format = "HH:mm";
					step = 4;
				} else if (range / 24 < 5) {
					timePeriod = TimeInterval.Hours;
					format = "dd/MM HH:00";
					step = 12;
				} else {
					timePeriod = TimeInterval.Days;
					format = "dd/MM";
					step = 5;
				}

				Chart.HorizontalAxis = new DateTimeContinuousAxis () {
					GapLength = 0.5,
					PlotMode = AxisPlotMode.BetweenTicks,
					LabelFormat = format,
					MajorStepUnit = timePeriod,
					MajorStep = step,
				};

			}

		}

		/// <summary>
		/// Default vertical axis with no label format; only the change handler calls it.
		/// </summary>
		protected virtual CartesianAxis createNumericalAxis() {
			return new NumericalAxis ();
		}

		protected override void OnAppearing() {
			base.OnAppearing();
			if (viewModel.Data.Count == 0) {
				viewModel.LoadItemsCommand.Execute(null);
			}
		}

		public class Moisture:DeviceChartPage {
			public Moisture(DeviceChartViewModel model) : base(model) {
				Title = "Moisture";
				Chart.Series.Add (new LineSeries() {
					DisplayName = "Moisture",
					ValueBinding = new PropertyNameDataPointBinding("MC"),
					CategoryBinding = new PropertyNameDataPointBinding("Timestamp"),
					Stroke = Color.Blue
				});
			}
		}
		public class Battery:DeviceChartPage {
			public Battery(DeviceChartViewModel model) : base(model) {
				Title = "Battery";
				this.Chart.Series.Add (
					new LineSeries() {
						DisplayName = "Battery",
						ValueBinding = new PropertyNameDataPointBinding("Battery"),
						CategoryBinding = new PropertyNameDataPointBinding("Timestamp"),
						Stroke = Color.Green
					});
		}
		/// <summary>
		/// P2 shows fractions as percentages, e.g. 0.85 as 85.00%.
		/// </summary>
		protected override CartesianAxis createNumericalAxis() {
			return new NumericalAxis () {LabelFormat="P2"};
		}

		}
		public class Alarms:DeviceChartPage {
			public Alarms(DeviceChartViewModel model) : base(model) {
				Title = "Alarms";
				Chart.Series.Add (new LineSeries() {
					DisplayName = "Moisture",
					ValueBinding = new PropertyNameDataPointBinding("MCAlarm"),
					CategoryBinding = new PropertyNameDataPointBinding("Timestamp"),
					Stroke = Color.Blue
				});
				Chart.Series.Add (
					new LineSeries() {
						DisplayName = "Battery",
						ValueBinding = new PropertyNameDataPointBinding("BatteryAlarm"),
						CategoryBinding = new PropertyNameDataPointBinding("Timestamp"),
						Stroke = Color.Green
					});
				Chart.Series.Add (
					new LineSeries() {
						DisplayName = "Custom 1",
						ValueBinding = new PropertyNameDataPointBinding("CustomAlarm1"),
						CategoryBinding = new PropertyNameDataPointBinding("Timestamp"),
						Stroke = Color.Red
					});
				Chart.Series.Add (
					new LineSeries() {
						DisplayName = "Custom 2",
						ValueBinding = new PropertyNameDataPointBinding("CustomAlarm2"),
						CategoryBinding = new PropertyNameDataPointBinding("Timestamp"),
						Stroke = Color.DarkRed
					});
				
			}
			/// <summary>
			/// The four alarm series share one axis with its labels and tick marks hidden.
			/// </summary>
			protected override CartesianAxis createNumericalAxis() {
				return new NumericalAxis () {ShowLabels=false, MajorTickThickness=0};
			}
		}
	}
}
