using System;
using System.IO;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using QUAVERIA.App.Android;
using Xamarin.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace QUAVERIA.Tests
{
    /// <summary>
    /// Launches the app on the Android stand-in's main looper, as the phone does, with a fresh
    /// properties folder unless the test passes one on.
    /// </summary>
    static class Phone
    {
        public static string NewDataFolder() => Directory.CreateTempSubdirectory("quaveria-").FullName;

        public static MainActivity Launch(string dataFolder = null, string deviceId = null)
        {
            Environment.SetEnvironmentVariable("ANDROID_APP_DATA", dataFolder ?? NewDataFolder());
            Looper.Prepare();
            var intent = new Intent(null, typeof(MainActivity));
            if (deviceId != null)
                intent.PutExtra("DeviceID", deviceId);
            var activity = ActivityThread.Launch<MainActivity>(intent);
            Run();
            return activity;
        }

        /// <summary>
        /// Runs the looper until done holds, or fails after ten seconds.
        /// </summary>
        public static void Until(Func<bool> done) => Assert.True(Looper.MainLooper.RunUntil(done, TimeSpan.FromSeconds(10)), "timed out");

        public static void Run() => Looper.MainLooper.RunUntilQuiet(TimeSpan.FromMilliseconds(300));

        public static NavigationPage Navigation => (NavigationPage)Application.Current.MainPage;

        public static Page Shown => Navigation.CurrentPage;
    }
}
