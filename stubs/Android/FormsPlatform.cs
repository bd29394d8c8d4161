// Stand-in for Xamarin.Forms' Android platform (Xamarin.Forms.Platform.Android): Forms.Init and FormsAppCompatActivity, doing on this machine what the platform does on a phone.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms
{
    public static class Forms
    {
        /// <summary>
        /// Alerts shown, each answered as dismissed.
        /// </summary>
        public static List<AlertArguments> Alerts { get; } = new List<AlertArguments>();

        /// <summary>
        /// Web addresses handed to the browser.
        /// </summary>
        public static List<Uri> OpenedUris { get; } = new List<Uri>();

        public static void Init(Context activity, Bundle bundle)
        {
            Device.PlatformServices = new AndroidPlatformServices();
            DependencyService.Register<ISystemResourcesProvider, SystemResourcesProvider>();
            DependencyService.Register<IDeserializer, PropertiesFile>();
            MessagingCenter.Unsubscribe<Page, AlertArguments>(Alerts, Page.AlertSignalName);
            // This stub answers each alert at once as dismissed, whereas on Android Forms shows a
            // dialog and the result waits for the user's tap.
            MessagingCenter.Subscribe<Page, AlertArguments>(Alerts, Page.AlertSignalName, (page, alert) =>
            {
                Alerts.Add(alert);
                Console.WriteLine($"ALERT {alert.Title}: {alert.Message} [{alert.Cancel}]");
                alert.SetResult(false);
            });
        }

        class AndroidPlatformServices : IPlatformServices
        {
            public bool IsInvokeRequired => !Looper.MainLooper.IsCurrentThread;

            public string RuntimePlatform => Device.Android;

            /// <summary>
            /// The theme is fixed to Light in this stub; the real platform reads it from the
            /// phone's configuration.
            /// </summary>
            public OSAppTheme RequestedTheme => OSAppTheme.Light;

            public void BeginInvokeOnMainThread(Action action) => Looper.MainLooper.Post(_ => action(), null);

            public void OpenUriAction(Uri uri)
            {
                // The address is only recorded and printed here; the real platform starts an
                // activity to view it.
                OpenedUris.Add(uri);
                Console.WriteLine($"OPEN {uri}");
            }

            public void StartTimer(TimeSpan interval, Func<bool> callback)
            {
                Timer timer = null;
                timer = new Timer(_ => BeginInvokeOnMainThread(() =>
                {
                    if (!callback())
                        timer.Dispose();
                }), null, interval, interval);
            }

            public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

            public string GetHash(string input) => GetMD5Hash(input);

            public string GetMD5Hash(string input) => string.Concat(MD5.HashData(Encoding.UTF8.GetBytes(input)).Select(b => b.ToString("x2")));

            public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
            {
                switch (size)
                {
                    case NamedSize.Micro: return 10;
                    case NamedSize.Small: return 14;
                    case NamedSize.Medium: return 17;
                    case NamedSize.Large: return 22;
                    default: return 14;
                }
            }

            public Color GetNamedColor(string name) => Color.Default;

            /// <summary>
            /// Every view measures as zero in this stub, unlike the platform, which measures the
            /// native control.
            /// </summary>
            public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest();

            /// <summary>
            /// Animations throw here, where the real platform supplies a ticker that drives them.
            /// </summary>
            public Ticker CreateTicker() => throw new NotSupportedException("No animations on this stand-in");

            public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => throw new NotSupportedException("No image downloads on this stand-in");

            public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException("Properties are kept by PropertiesFile");

            public void QuitApplication()
            {
            }
        }

        class SystemResourcesProvider : ISystemResourcesProvider
        {
            public IResourceDictionary GetSystemResources() => new ResourceDictionary();
        }

        /// <summary>
        /// Application.Properties, kept in a file in the app's storage: the folder that
        /// ANDROID_APP_DATA names, else one under the user's local application data.
        /// </summary>
        class PropertiesFile : IDeserializer
        {
            static string Folder => Environment.GetEnvironmentVariable("ANDROID_APP_DATA")
                ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "android-app");

            static string FilePath => Path.Combine(Folder, "PropertyStore.json");

            public Task<IDictionary<string, object>> DeserializePropertiesAsync()
            {
                IDictionary<string, object> properties = new Dictionary<string, object>();
                if (File.Exists(FilePath))
                    foreach (var pair in JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath)))
                        properties[pair.Key] = pair.Value;
                return Task.FromResult(properties);
            }

            public Task SerializePropertiesAsync(IDictionary<string, object> properties)
            {
                Directory.CreateDirectory(Folder);
                File.WriteAllText(FilePath, JsonSerializer.Serialize(properties));
                return Task.CompletedTask;
            }
        }
    }
}

namespace Xamarin.Forms.Platform.Android
{
    public class FormsAppCompatActivity : Activity
    {
        Application application;
        List<Page> shown = new List<Page>();

        public static int TabLayoutResource { get; set; }
        public static int ToolbarResource { get; set; }

        protected void LoadApplication(Application application)
        {
            this.application = application;
            Looper.MainLooper.MessageHandled += Render;
            Render();
        }

        protected internal override void OnPause()
        {
            application?.SendSleep();
            base.OnPause();
        }

        /// <summary>
        /// What the renderers do for the shown pages (MainPage, down through each navigation
        /// page's and tabbed page's current page): each is put on the platform, a page that leaves
        /// gets Disappearing and one that comes gets Appearing, until an Appearing handler changes
        /// nothing more.
        /// </summary>
        void Render()
        {
            while (true)
            {
                var now = new List<Page>();
                for (var page = application.MainPage; page != null; page = (page as IPageContainer<Page>)?.CurrentPage)
                    now.Add(page);
                if (now.SequenceEqual(shown))
                    return;
                foreach (var page in Enumerable.Reverse(shown).Except(now))
                    page.SendDisappearing();
                shown = now;
                foreach (var page in now)
                    page.IsPlatformEnabled = true;
                foreach (var page in now)
                    page.SendAppearing();
            }
        }
    }
}
