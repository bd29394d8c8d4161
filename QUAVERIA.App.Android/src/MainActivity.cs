/*
 * Launch activity that hosts the shared Forms application and wires up toasts, Firebase
 * registration and notification taps. OnCreate runs in a fixed order: layouts, Forms init, toast
 * service, Play Services check, then the app is loaded. The token is sent through
 * FirebaseIIDService only if none is stored yet, and a "DeviceID" extra on the launch intent opens
 * that device. OnNewIntent handles the same extra for intents delivered to an activity that
 * already exists.
 */
using Android.App;
using Android.Content.PM;

using Firebase;
using Firebase.Iid;

using Plugin.Toasts;

using QUAVERIA.App.Portable;

using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

using Android.OS;

namespace QUAVERIA.App.Android
{
    /// <summary>
    /// Screen size and orientation changes do not recreate the activity, so OnCreate and its
    /// Firebase registration are not rerun on rotation.
    /// </summary>
    [Activity(Label = "@string/app_name", Theme = "@style/MyTheme", Icon = "@mipmap/ic_launcher", RoundIcon = "@mipmap/ic_launcher_round", MainLauncher = true, ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation)]
    public class MainActivity : FormsAppCompatActivity
    {
        Portable.App app;

        protected override void OnCreate(Bundle bundle)
        {
            // Both layouts must be set before base.OnCreate, which uses them to build the Forms
            // tab bar and toolbar.
            TabLayoutResource = Resource.Layout.Tabbar;
            ToolbarResource = Resource.Layout.Toolbar;

            base.OnCreate(bundle);

            Xamarin.Forms.Forms.Init(this, bundle);

            // Register toast services
            DependencyService.Register<ToastNotification>();
            // Must run before any toast, including the ones in IsPlayServicesAvailable just below.
            ToastNotification.Init(this);

            // Test Google Play Service is available
            IsPlayServicesAvailable();          
            
            // Assign the core application to load
            app = new Portable.App();
            // Loading first makes app.Properties and Application.Current available, and
            // SendRegistrationToServer needs both.
            LoadApplication(app);

            // Initialize Firebase device registration
            try
            {
                // Check if already registered
                if (!app.Properties.ContainsKey("Token"))
                {
                    // Register device with Firebase
                    FirebaseApp.InitializeApp(this);

                    // The token can still be null on first launch; Firebase then delivers it later
                    // through FirebaseIIDService.OnTokenRefresh.
                    if (FirebaseInstanceId.Instance != null && FirebaseInstanceId.Instance.Token != null)
                    {
                        FirebaseIIDService.SendRegistrationToServer(FirebaseInstanceId.Instance.Token);
                    }
                }

            }
            catch (System.Exception ex)
            {
                var toaster = DependencyService.Get<IToastNotificator>();
                var toast = new NotificationOptions()
                {
                    Title = "Device Incompatible",
                    Description = ex.Message
                };
                toaster.Notify(toast);
            }

            // Manage App response to notification (if any)
            if (Intent != null && Intent.HasExtra("DeviceID"))
            {
                // A non-string extra becomes null through the "as" cast; the returned task is not
                // awaited.
                app.ShowDeviceAsync(Intent.Extras.Get("DeviceID") as string);
            }           
        }

        protected override void OnNewIntent(global::Android.Content.Intent intent)
        {
            // Handle background push notification
            if (app != null && intent != null && intent.HasExtra("DeviceID"))
            {
                app.ShowDeviceAsync(intent.Extras.Get("DeviceID") as string);
            }
            
            base.OnNewIntent(intent);
        }

        public bool IsPlayServicesAvailable()
        {
            var toaster = DependencyService.Get<IToastNotificator>();

            // Any code other than Success counts as unavailable, and the method returns false.
            int resultCode = global::Android.Gms.Common.GoogleApiAvailability.Instance.IsGooglePlayServicesAvailable(this);
            if (resultCode != global::Android.Gms.Common.ConnectionResult.Success)
            {
                // For errors the user can fix, the toast shows the Play Services error text;
                // otherwise it shows a generic unsupported-device message.
                if (global::Android.Gms.Common.GoogleApiAvailability.Instance.IsUserResolvableError(resultCode))
                {
                    var toast = new NotificationOptions()
                    {
                        Title = "Device Incompatible",
                        Description = global::Android.Gms.Common.GoogleApiAvailability.Instance.GetErrorString(resultCode)
                    };
                    toaster.Notify(toast);
                }
                else
                {
                    var toast = new NotificationOptions()
                    {
                        Title = "Device Incompatible",
                        Description = "This device is not supported"
                    };
                    toaster.Notify(toast);
                }
                return false;
            }
            return true;
        }
    }
}
