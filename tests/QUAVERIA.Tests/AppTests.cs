/*
 * Exercises the shared Xamarin.Forms pages through Phone, which launches the Android app, runs its
 * main looper and points ApiCall at a local backend over the sample data. Tests sign in and out,
 * follow the location tree to a device page with its charts and alarm list, and open outside
 * addresses, reading results from page state, Forms.Alerts, Forms.OpenedUris and the backend's
 * keys. Failures are provoked with Phone.WithoutBackend or WithBackendAnswering, and every alert
 * check compares against a count taken just before, since alerts from earlier steps stay in the
 * list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using QUAVERIA.App.Portable.Helpers;
using QUAVERIA.App.Portable.Models;
using QUAVERIA.App.Portable.ViewModels;
using QUAVERIA.App.Portable.Views;
using Telerik.XamarinForms.Chart;
using Xamarin.Forms;
using Xunit;

namespace QUAVERIA.Tests
{
    public class AppTests
    {
        /// <summary>
        /// Counts matching alerts over the whole run, so callers compare against a count taken
        /// beforehand rather than a fixed number.
        /// </summary>
        static int AlertCount(string message) => Forms.Alerts.Count(a => a.Message == message);

        /// <summary>
        /// Matches a toolbar item by its text or, for icon-only items, by its image file name, and
        /// activates it on the main looper; Single fails the test when none or several match.
        /// </summary>
        static void Press(string toolbarItem) => Phone.Do(() => ((IMenuItemController)Phone.Shown.ToolbarItems.Single(t => t.Text == toolbarItem || (t.IconImageSource as FileImageSource)?.File == toolbarItem)).Activate());

        [Fact]
        public void SignIn_RefusesWrongPassword_SubmitsOnlyWhenFilled_AndSavesTheKey()
        {
            Phone.Launch();
            // The token is stored after launch but before sign-in, so the sign-in request must
            // carry it; the last assert finds it on the new key.
            Application.Current.Properties["Token"] = "stored-token";
            Application.Current.Properties["TokenType"] = "FCM";
            Phone.Until(() => Phone.Shown is LoginPage);
            var login = (LoginPage)Phone.Shown;
            var userName = login.FindByName<Entry>("UsernameEntry");
            var password = login.FindByName<Entry>("PasswordEntry");

            // Enter with the user name empty sends nothing, so nothing is disabled.
            Phone.Do(() =>
            {
                // The password is filled so that only the empty user name keeps the form from
                // being sent.
                password.Text = "quaveria";
                userName.SendCompleted();
                Assert.True(userName.IsEnabled);
            });

            // Baseline for the wait below, as earlier alerts with this message stay counted.
            var refused = AlertCount("Login Failed");
            Phone.Do(() =>
            {
                userName.Text = "demo";
                password.Text = "wrong";
                password.SendCompleted();
            });
            Phone.Until(() => AlertCount("Login Failed") > refused);
            Assert.Equal("Invalid Credentials", Forms.Alerts.Last().Title);
            // After the refusal both fields are enabled again and the login page is still on top,
            // so the user can retry.
            Assert.True(userName.IsEnabled && password.IsEnabled);
            Assert.Same(login, Phone.Shown);

            // A reply without a key is refused too, and the fields stay usable.
            Phone.WithBackendAnswering("{}", () =>
            {
                Phone.Do(() => password.SendCompleted());
                Phone.Until(() => AlertCount("Login Failed") > refused + 1);
            });
            Assert.True(userName.IsEnabled && password.IsEnabled);
            Assert.Same(login, Phone.Shown);

            // With the right password the login page goes away and the root list fills, which
            // Until waits for before the stored user name and key are read.
            Phone.Do(() =>
            {
                password.Text = "quaveria";
                password.SendCompleted();
            });
            Phone.Until(() => Phone.Shown is ItemsPage page && Phone.Items(page).Count > 0);
            Assert.Equal("demo", Application.Current.Properties["Username"]);
            var key = Phone.Backend.Keys[Phone.ApiKey];
            // Token and type are the ones put into properties at the start of the test.
            Assert.Equal(("demo", "stored-token", "FCM"), (key.userName, key.token, key.tokenType));
        }

        [Fact]
        public void SignUpButton_AndAboutPage_OpenTheirAddresses()
        {
            Phone.Launch();
            Phone.Until(() => Phone.Shown is LoginPage);
            // Sign Up has no name of its own, so it is found by its text among the buttons in
            // LoginButton's parent grid.
            var buttons = ((Grid)Phone.Shown.FindByName<Button>("LoginButton").Parent).Children.OfType<Button>();
            Phone.Do(() => buttons.Single(b => b.Text == "Sign Up").SendClicked());
            Assert.Equal("https://signup.example/Account/Register", Forms.OpenedUris.Last().ToString());

            Phone.SignIn();
            Press("About");
            Phone.Until(() => Phone.Shown is AboutPage);
            Assert.Equal("About", Phone.Shown.Title);
            // The about page's content is a single button, cast directly; clicking it opens the
            // platform address.
            Phone.Do(() => ((Button)((ContentPage)Phone.Shown).Content).SendClicked());
            Assert.Equal("https://xamarin.com/platform", Forms.OpenedUris.Last().ToString());
        }

        [Fact]
        public void SignOut_RemovesTheKey_AndShowsSignInWithTheUserName()
        {
            Phone.SignIn();
            // The sign-out item has only an icon, so it is matched by logout.png.
            Press("logout.png");
            Phone.Until(() => Phone.Shown is LoginPage);
            // The key is removed but the user name stays and is filled into the login form.
            Assert.False(Application.Current.Properties.ContainsKey("ApiKey"));
            Assert.Equal("demo", Phone.Shown.FindByName<Entry>("UsernameEntry").Text);

            // The next sign-in loads the list afresh, with its own key.
            var root = Phone.Navigation.RootPage;
            // The root list is empty now, so the wait below only passes once the list is loaded
            // again.
            Assert.Empty(Phone.Items(root));
            Phone.Do(() =>
            {
                Phone.Shown.FindByName<Entry>("PasswordEntry").Text = "quaveria";
                // Only the password is typed; the user name is the one filled in after sign-out.
                Phone.Shown.FindByName<Button>("LoginButton").SendClicked();
            });
            Phone.Until(() => Phone.Shown == root && Phone.Items(root).Count > 0);
        }

        [Fact]
        public void RootList_ShowsRunningAlarmsThenTopLocations_AndAnAlarmRowOpensItsDevice()
        {
            Phone.SignIn();
            var items = Phone.Items(Phone.Shown);
            // One alarm row comes first, for the single device whose newest reading is alarmed,
            // then the locations that have no parent.
            Assert.Equal(new[] { "Moisture Code alarm on MC-1001", "North Warehouse", "South Barn" }, items.Select(i => i.Name));
            // Alarm rows get the red title colour and the icon of their alarm kind, here moisture.
            Assert.Equal((true, "#d6282d", "moisture.png"), (items[0].IsAlarm, items[0].TitleColor, items[0].ImageSource));
            // The comment is the start as MM/dd HH:mm and a dash with no end, since the alarm is
            // still running.
            Assert.Matches(@"^\d\d/\d\d \d\d:\d\d-$", items[0].Comment);

            // Tapping the alarm row rebuilds the device's full location path on the stack.
            Phone.Tap(0);
            Phone.Until(() => Phone.Shown is DevicePage);
            Assert.Equal(new[] { "Locations", "North Warehouse", "Drying Room", "MC-1001" }, Phone.Stack());

            Phone.Do(() => Phone.Navigation.PopToRootAsync());
            var failed = AlertCount("Unable to load items.");
            // With the backend out of reach, a pull-to-refresh of the root list must end in the
            // load-failure alert.
            Phone.WithoutBackend(() =>
            {
                Phone.Do(() => Phone.Shown.FindByName<ListView>("ItemsListView").SendRefreshing());
                Phone.Until(() => AlertCount("Unable to load items.") > failed);
            });

            // An alert's completion runs once it is dismissed.
            var completed = false;
            // Do drains the looper, so by the time it returns the alert has been shown and
            // dismissed and OnCompleted has run.
            Phone.Do(() => MessagingCenter.Send(new MessagingCenterAlert { Title = "Error", Message = "Done", Cancel = "OK", OnCompleted = () => completed = true }, "message"));
            Assert.True(completed);
        }

        [Fact]
        public void LocationList_ShowsSubLocationsThenDevices_AndDevicePageShowsItsReadings()
        {
            Phone.SignIn();
            // Row 1 is North Warehouse, the first row after the alarm.
            Phone.Tap(1);
            Phone.Until(() => Phone.Shown.Title == "North Warehouse" && Phone.Items(Phone.Shown).Count > 0);
            // Sub-locations come before devices, each with its own icon.
            Assert.Equal(new[] { ("Drying Room", "location.png"), ("MC-1002", "sensor.png") }, Phone.Items(Phone.Shown).Select(i => (i.Name, i.ImageSource)));

            // Row 1 is now the device MC-1002.
            Phone.Tap(1);
            Phone.Until(() => Phone.Shown is DevicePage);
            var device = (TabbedPage)Phone.Shown;
            // The device page is tabbed: moisture chart, battery chart, alarm list.
            Assert.Equal(new[] { "Moisture", "Battery", "Alarms" }, device.Children.Select(c => c.Title));
            var model = (DeviceChartViewModel)device.Children[0].BindingContext;
            Phone.Until(() => model.Data.Count > 0);
            // The sample holds a reading every 8 hours over the last 27 days.
            Assert.Equal(82, model.Data.Count);
            foreach (var (tab, value) in new[] { (0, "MC"), (1, "Battery") })
            {
                // Each chart tab has one series bound to MC or Battery over all 82 readings.
                var series = device.Children[tab].FindByName<RadCartesianChart>("Chart").Series.Single();
                Assert.Equal((value, 82), (series.ValueBinding.PropertyName, series.ItemsSource.Cast<ChartItem>().Count()));
            }

            // The alarm tab is selected on the main looper before its list view's items are read.
            Phone.Do(() => device.CurrentPage = device.Children[2]);
            var alarms = (IEnumerable<AlarmItem>)device.Children[2].FindByName<ListView>("listView").ItemsSource;
            var alarm = Assert.Single(alarms);
            // MC-1002's single alarm is a battery alarm that has ended, so its description has
            // both a start and an end.
            Assert.Equal(("Battery alarm", "battery.png"), (alarm.Title, alarm.ImageSource));
            Assert.Matches(@"^\d\d/\d\d \d\d:\d\d-\d\d/\d\d \d\d:\d\d$", alarm.Description);

            // A failed reload alerts and keeps what was shown.
            var failed = AlertCount("Unable to load device data.");
            Phone.WithoutBackend(() =>
            {
                Phone.Do(() => model.LoadItemsCommand.Execute(null));
                Phone.Until(() => AlertCount("Unable to load device data.") > failed);
            });
            Assert.Equal(82, model.Data.Count);
        }
    }
}
