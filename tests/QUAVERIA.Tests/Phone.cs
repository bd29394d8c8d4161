using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Firebase.Iid;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using QUAVERIA.App.Android;
using QUAVERIA.App.Portable.Api;
using QUAVERIA.App.Portable.Models;
using QUAVERIA.App.Portable.ViewModels;
using QUAVERIA.App.Portable.Views;
using Xamarin.Forms;
using Xunit;
using BackendServer = QUAVERIA.Backend.Backend;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace QUAVERIA.Tests
{
    /// <summary>
    /// Launches the app on the Android stand-in's main looper, as the phone does, with a fresh
    /// properties folder unless the test passes one on, against the backend stand-in on a free
    /// loopback port.
    /// </summary>
    static class Phone
    {
        static readonly WebApplication server;

        public static BackendServer Backend => server.Services.GetRequiredService<BackendServer>();

        public static Uri BackendUrl { get; }

        static Phone()
        {
            server = BackendServer.Build(new[] { "--urls", "http://127.0.0.1:0" });
            server.Start();
            ApiCall.BASE_URL = BackendUrl = new Uri(server.Urls.First() + "/api/v1/");
        }

        public static string NewDataFolder() => Directory.CreateTempSubdirectory("quaveria-").FullName;

        public static void Launch(string dataFolder = null, string deviceId = null, string firebaseToken = null)
        {
            Environment.SetEnvironmentVariable("ANDROID_APP_DATA", dataFolder ?? NewDataFolder());
            FirebaseInstanceId.Instance.Token = firebaseToken;
            Looper.Prepare();
            var intent = new Intent(null, typeof(MainActivity));
            if (deviceId != null)
                intent.PutExtra("DeviceID", deviceId);
            ActivityThread.Launch<MainActivity>(intent);
            Run();
        }

        /// <summary>
        /// Signs in as the sample user on a fresh launch and waits for the root list; returns the
        /// properties folder.
        /// </summary>
        public static string SignIn()
        {
            var folder = NewDataFolder();
            Launch(folder);
            Until(() => Shown is LoginPage);
            var login = (LoginPage)Shown;
            Do(() =>
            {
                login.FindByName<Entry>("UsernameEntry").Text = "demo";
                login.FindByName<Entry>("PasswordEntry").Text = "quaveria";
                login.FindByName<Button>("LoginButton").SendClicked();
            });
            Until(() => Shown is ItemsPage page && Items(page).Count > 0);
            return folder;
        }

        /// <summary>
        /// Runs an action as a message on the main looper, as Android delivers a tap or a key.
        /// </summary>
        public static void Do(Action action)
        {
            Looper.MainLooper.Post(_ => action(), null);
            Run();
        }

        /// <summary>
        /// Runs the looper until done holds, or fails after ten seconds.
        /// </summary>
        public static void Until(Func<bool> done) => Assert.True(Looper.MainLooper.RunUntil(done, TimeSpan.FromSeconds(10)), "timed out");

        public static void Run() => Looper.MainLooper.RunUntilQuiet(TimeSpan.FromMilliseconds(100));

        public static NavigationPage Navigation => (NavigationPage)Application.Current.MainPage;

        public static Page Shown => Navigation.CurrentPage;

        public static string[] Stack() => Navigation.Navigation.NavigationStack.Select(p => p.Title).ToArray();

        public static string ApiKey => (string)Application.Current.Properties["ApiKey"];

        public static ObservableCollection<Item> Items(Page page) => ((ItemsViewModel)page.BindingContext).Items;

        /// <summary>
        /// Runs the action with the backend out of reach, on a closed loopback port.
        /// </summary>
        public static void WithoutBackend(Action action) => WithBackendAt(new Uri("http://127.0.0.1:9/api/v1/"), action);

        /// <summary>
        /// Runs the action against a service that answers every call with the given JSON.
        /// </summary>
        public static void WithBackendAnswering(string json, Action action)
        {
            using var other = WebApplication.Create(new[] { "--urls", "http://127.0.0.1:0" });
            other.Run(context => context.Response.WriteAsync(json));
            other.Start();
            WithBackendAt(new Uri(other.Urls.First() + "/api/v1/"), action);
        }

        static void WithBackendAt(Uri url, Action action)
        {
            ApiCall.BASE_URL = url;
            try
            {
                action();
            }
            finally
            {
                ApiCall.BASE_URL = BackendUrl;
            }
        }

        /// <summary>
        /// Taps row N of the shown list.
        /// </summary>
        public static void Tap(int row) => Do(() => Shown.FindByName<ListView>("ItemsListView").NotifyRowTapped(row, null));
    }
}
