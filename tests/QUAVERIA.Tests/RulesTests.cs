/*
 * Checks rules in the app's helpers and views: turning device readings into chart items, choosing
 * the chart page's time axis from the span of the readings, picking alarm icons and names from
 * flag combinations, and the range notifications of the observable collection. Each test builds
 * its input directly and asserts on returned values or raised events. Only the chart test prepares
 * a looper and initialises Forms before it builds a page.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using Android.OS;
using QUAVERIA.App.Portable.Helpers;
using QUAVERIA.App.Portable.Models;
using QUAVERIA.App.Portable.Services;
using QUAVERIA.App.Portable.ViewModels;
using QUAVERIA.App.Portable.Views;
using QUAVERIA.Rest.Model;
using QUAVERIA.Rest.Model.V1;
using Telerik.XamarinForms.Chart;
using Xamarin.Forms;
using Xunit;

namespace QUAVERIA.Tests
{
    public class RulesTests
    {
        [Fact]
        public void ConvertChartItems_DropsEmptyReadings_AndZeroesAMissingValue()
        {
            // The middle response has neither value and is dropped, and each kept reading gets 0
            // for its missing field, which gives the pairs (14.5, 0) and (0, 0.9).
            var items = DeviceDataStore.ConvertChartItems(new List<DeviceDataResponse>
            {
                new DeviceDataResponse { mc = 14.5 },
                new DeviceDataResponse(),
                new DeviceDataResponse { battery = 0.9 },
            });
            Assert.Equal(new[] { (14.5, 0.0), (0.0, 0.9) }, items.Select(i => (i.MC.Value, i.Battery.Value)));
        }

        [Fact]
        public void DeviceChart_TimeAxis_FollowsTheSpanOfTheReadings()
        {
            Looper.Prepare();
            Forms.Init(null, null);
            // Each case gives the hours between the two readings and the expected step unit, step
            // and label format; for example, a 72-hour span expects 12-hour steps labelled with
            // day, month and hour.
            foreach (var (hours, unit, step, format) in new[]
            {
                (3, TimeInterval.Minutes, 20, "HH:mm"),
                (20, TimeInterval.Hours, 4, "HH:mm"),
                (72, TimeInterval.Hours, 12, "dd/MM HH:00"),
                (240, TimeInterval.Days, 5, "dd/MM"),
            })
            {
                var model = new DeviceChartViewModel(new Item { Name = "MC-1001" });
                var page = new DeviceChartPage.Battery(model);
                // Newest first, as the backend sends them.
                model.Data.ReplaceRange(new[] { new ChartItem { Timestamp = DateTime.UtcNow }, new ChartItem { Timestamp = DateTime.UtcNow.AddHours(-hours) } });
                var chart = page.FindByName<RadCartesianChart>("Chart");
                var axis = (DateTimeContinuousAxis)chart.HorizontalAxis;
                Assert.Equal((unit, (double)step, format), (axis.MajorStepUnit, axis.MajorStep, axis.LabelFormat));
                // The vertical axis keeps the P2 percent format whatever the span, so 0.9 is
                // labelled as 90.00 %.
                Assert.Equal("P2", chart.VerticalAxis.LabelFormat);
            }
        }

        [Fact]
        public void AlarmIcons_PutMoistureBeforeBattery_AndAlarmNamesFallBackToTheFlags()
        {
            // With both MC and Battery set, the moisture icon wins; Battery beats Custom1; a lone
            // Custom2 gets the custom icon.
            Assert.Equal("moisture.png", LocationDataStore.GetAlarmImageSource(AlarmEnum.MC | AlarmEnum.Battery));
            Assert.Equal("battery.png", LocationDataStore.GetAlarmImageSource(AlarmEnum.Battery | AlarmEnum.Custom1));
            Assert.Equal("custom.png", LocationDataStore.GetAlarmImageSource(AlarmEnum.Custom2));
            // A combination of flags has no name of its own and falls back to the enum's flag
            // names joined by a comma.
            Assert.Equal(new[] { "Moisture Code", "Battery", "Flood Sensor 1", "Flood Sensor 2", "MC, Battery" },
                new[] { AlarmEnum.MC, AlarmEnum.Battery, AlarmEnum.Custom1, AlarmEnum.Custom2, AlarmEnum.MC | AlarmEnum.Battery }.Select(DeviceDataResponse.AlarmName));
        }

        [Fact]
        public void ObservableRangeCollection_RaisesOneEventPerRange()
        {
            var collection = new ObservableRangeCollection<int>(new[] { 1, 2, 3 });
            var events = new List<NotifyCollectionChangedEventArgs>();
            collection.CollectionChanged += (sender, e) => events.Add(e);

            collection.AddRange(new[] { 4, 5 });
            collection.ReplaceRange(new[] { 6 });

            // AddRange raises a single Add event that starts at index 3, after the three initial
            // items, and carries both new items; ReplaceRange raises a single Reset.
            Assert.Equal((NotifyCollectionChangedAction.Add, 3, 2), (events[0].Action, events[0].NewStartingIndex, events[0].NewItems.Count));
            Assert.Equal(NotifyCollectionChangedAction.Reset, events[1].Action);
            Assert.Equal(2, events.Count);
            Assert.Equal(new[] { 6 }, collection);
            // A null range is rejected rather than treated as empty.
            Assert.Throws<ArgumentNullException>(() => collection.AddRange(null));
        }
    }
}
