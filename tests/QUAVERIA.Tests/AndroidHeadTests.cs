using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Gms.Common;
using Firebase.Iid;
using Firebase.Messaging;
using Plugin.Toasts;
using QUAVERIA.App.Android;
using QUAVERIA.App.Portable.Views;
using Xamarin.Forms;
using Xunit;

namespace QUAVERIA.Tests
{
    public class AndroidHeadTests
    {
        [Fact]
        public void Launch_WithoutKey_ShowsSignIn_AndWarnsWhenPlayServicesAreMissing()
        {
            // Drives the app's Android entry points end to end through Phone, which launches
            // MainActivity on the main looper against a local backend, then checks pages, toasts,
            // the notification shade and the keys the backend keeps. The tests cover a launch with
            // no key and the Play Services check, a launch carrying a DeviceID extra, pushed
            // Firebase messages and their tapped notifications, and token refresh with and without
            // a signed-in user. Tests run one at a time, so shared statics such as
            // GoogleApiAvailability's result and Application.Current are changed inside a test and
            // put back before later launches read them.
            Phone.Launch();
            Phone.Until(() => Phone.Shown is LoginPage);
            Assert.IsType<ItemsPage>(Phone.Navigation.RootPage);
            // With the default Success result no incompatibility toast appears, so the toast
            // checked below can only come from the failed check.
            Assert.DoesNotContain(ToastNotification.Shown, t => t.Title == "Device Incompatible");

            // ServiceMissing makes the next launch toast with the result's name as its
            // description; the finally block restores Success for every later launch.
            GoogleApiAvailability.Instance.Result = ConnectionResult.ServiceMissing;
            try
            {
                Phone.Launch();
                Assert.Equal("SERVICE_MISSING", ToastNotification.Shown.Last(t => t.Title == "Device Incompatible").Description);
            }
            finally
            {
                GoogleApiAvailability.Instance.Result = ConnectionResult.Success;
            }
        }

        [Fact]
        public void Launch_FromNotification_OpensDevice_AndRegistersTheFirebaseToken()
        {
            // The same folder is passed to the next launches, so they find the stored key and skip
            // the login page.
            var folder = Phone.SignIn();
            var key = Phone.ApiKey;
            ActivityThread.Pause();
            Phone.Run();

            // The DeviceID extra opens that device with its whole path rebuilt: the stack titles
            // are the root list, each parent location and the device.
            Phone.Launch(folder, "MC-1001");
            Phone.Until(() => Phone.Shown is DevicePage);
            Assert.Equal(new[] { "Locations", "North Warehouse", "Drying Room", "MC-1001" }, Phone.Stack());

            // No token was stored, and Firebase had one by the next launch: it goes to the backend.
            ActivityThread.Pause();
            Phone.Run();
            // The token is given only at this launch, and the assert reads it back from the
            // backend entry of the key saved at sign-in, so it was sent with that key rather than
            // a new one.
            Phone.Launch(folder, firebaseToken: "launch-token");
            Assert.Equal("launch-token", Phone.Backend.Keys[key].token);
        }

        [Fact]
        public void PushMessage_ShowsNotification_WhoseTapOpensDevice()
        {
            // Starts the messaging service with a message whose data carries the DeviceID, then
            // drains the looper so the notification is posted before the asserts.
            void Push(string deviceId, string title, string body)
            {
                var message = new RemoteMessage(new Dictionary<string, string> { ["DeviceID"] = deviceId }, title, body);
                ActivityThread.StartService<MD2FirebaseMessagingService>(service => service.OnMessageReceived(message));
                Phone.Run();
            }

            Phone.SignIn();
            // The first notification is replaced before it is tapped: the tap opens the second's device.
            Push("MC-1001", "Moisture", "Moisture is high");
            Push("MC-1002", "Battery", "Battery is low");

            var shade = NotificationManager.FromContext(null);
            var notification = shade.Notifications[0];
            // Title, text and the channel id come from the second push; the channel must exist
            // with High importance.
            Assert.Equal(("Battery", "Battery is low", "id"), (notification.ContentTitle, notification.ContentText, notification.ChannelId));
            Assert.Equal(NotificationImportance.High, shade.Channels["id"].Importance);
            // The content intent targets MainActivity and carries the DeviceID extra, so a tap
            // relaunches the app as a launch from a notification does.
            Assert.Equal(typeof(MainActivity), notification.ContentIntent.Intent.Component);
            Assert.Equal("MC-1002", notification.ContentIntent.Intent.Extras.Get("DeviceID"));

            ActivityThread.Tap(notification);
            Phone.Until(() => Phone.Shown is DevicePage);
            // MC-1002 sits directly under North Warehouse, so the stack has one location fewer
            // than for MC-1001.
            Assert.Equal(new[] { "Locations", "North Warehouse", "MC-1002" }, Phone.Stack());

            // A data-only message still notifies, for its own device.
            Push("MC-1001", null, null);
            Assert.Equal("MC-1001", shade.Notifications[0].ContentIntent.Intent.Extras.Get("DeviceID"));
        }

        [Fact]
        public void TokenRefresh_StoresToken_SendsItWhenSignedIn_AndToastsANetworkError()
        {
            // Sets the token Firebase reports, runs OnTokenRefresh in the instance-id service and
            // drains the looper so any network call and toast finish first.
            void Refresh(string token)
            {
                FirebaseInstanceId.Instance.Token = token;
                ActivityThread.StartService<FirebaseIIDService>(service => service.OnTokenRefresh());
                Phone.Run();
            }

            // Not signed in: the token and its FCM type are only kept in the app properties, as no
            // ApiKey exists to send them with.
            Phone.Launch();
            Refresh("token-1");
            var properties = Application.Current.Properties;
            Assert.Equal(("token-1", "FCM"), (properties["Token"], properties["TokenType"]));
            Assert.False(properties.ContainsKey("ApiKey"));

            // Once signed in, the refreshed token and type land on the backend entry of the user's
            // key.
            Phone.SignIn();
            Refresh("token-2");
            Assert.Equal(("token-2", "FCM"), (Phone.Backend.Keys[Phone.ApiKey].token, Phone.Backend.Keys[Phone.ApiKey].tokenType));

            // Firebase may start the service before the app is loaded: nothing is stored or toasted.
            var app = Application.Current;
            var toasts = ToastNotification.Shown.Count;
            // Application.Current is put back right after, as later steps read its properties.
            Application.Current = null;
            Refresh("token-without-app");
            Application.Current = app;
            Assert.Equal(toasts, ToastNotification.Shown.Count);

            // A key missing from Backend.Keys makes the backend refuse the update, which the app
            // reports with the network-error toast.
            Application.Current.Properties["ApiKey"] = "unknown";
            Refresh("token-3");
            Assert.Equal("Failed to update device token to service", ToastNotification.Shown.Last().Description);
            Assert.Equal("Network error", ToastNotification.Shown.Last().Title);
        }
    }
}
