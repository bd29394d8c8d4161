// Stand-in for Xamarin.Android's API (Android.App, Android.Content, Android.OS, Android.Util, Android.Runtime): only what the app's Android head calls, doing what Android would do with it.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using Android.Content;
using Android.OS;

namespace Android.Content
{
    public class Context
    {
    }

    [Flags]
    public enum ActivityFlags
    {
        ClearTop = 0x4000000
    }

    public class Intent
    {
        public Intent(Context context, Type type)
        {
            Component = type;
        }

        /// <summary>
        /// The activity class the intent starts.
        /// </summary>
        public Type Component { get; }
        public ActivityFlags Flags { get; private set; }
        public Bundle Extras { get; } = new Bundle();

        public Intent AddFlags(ActivityFlags flags)
        {
            Flags |= flags;
            return this;
        }

        public Intent PutExtra(string name, string value)
        {
            Extras.Put(name, value);
            return this;
        }

        public bool HasExtra(string name) => Extras.Get(name) != null;
    }
}

namespace Android.Content.PM
{
    [Flags]
    public enum ConfigChanges
    {
        Orientation = 0x80,
        ScreenSize = 0x400
    }
}

namespace Android.OS
{
    public class Bundle
    {
        readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public object Get(string key) => values.TryGetValue(key, out var value) ? value : null;

        internal void Put(string key, object value) => values[key] = value;
    }

    public enum BuildVersionCodes
    {
        O = 26
    }

    public static class Build
    {
        public static class VERSION
        {
            /// <summary>
            /// This phone runs Android 8.
            /// </summary>
            public static BuildVersionCodes SdkInt => BuildVersionCodes.O;
        }
    }

    /// <summary>
    /// The main thread's message queue: the thread that prepares it runs every message posted to
    /// it, and it is that thread's SynchronizationContext, so awaits come back to it.
    /// </summary>
    public sealed class Looper : SynchronizationContext
    {
        readonly BlockingCollection<Action> messages = new BlockingCollection<Action>();
        readonly Thread thread = Thread.CurrentThread;

        public static Looper MainLooper { get; private set; }

        /// <summary>
        /// Raised after each message, as Android's renderers update the screen after it.
        /// </summary>
        internal event Action MessageHandled;

        internal bool IsCurrentThread => Thread.CurrentThread == thread;

        public static Looper Prepare()
        {
            MainLooper = new Looper();
            SetSynchronizationContext(MainLooper);
            return MainLooper;
        }

        public override void Post(SendOrPostCallback callback, object state) => messages.Add(() => callback(state));

        /// <summary>
        /// Runs messages until done holds; false when the timeout passes first.
        /// </summary>
        public bool RunUntil(Func<bool> done, TimeSpan timeout)
        {
            var deadline = DateTime.UtcNow + timeout;
            while (!done())
            {
                var left = deadline - DateTime.UtcNow;
                if (left <= TimeSpan.Zero)
                    return false;
                RunOne(left < TimeSpan.FromMilliseconds(50) ? left : TimeSpan.FromMilliseconds(50));
            }
            return true;
        }

        /// <summary>
        /// Runs messages until none has come for the given time.
        /// </summary>
        public void RunUntilQuiet(TimeSpan quiet)
        {
            while (RunOne(quiet))
            {
            }
        }

        bool RunOne(TimeSpan wait)
        {
            if (!messages.TryTake(out var message, wait))
                return false;
            message();
            MessageHandled?.Invoke();
            return true;
        }
    }
}

namespace Android.Util
{
    public static class Log
    {
        public static int Debug(string tag, string message)
        {
            System.Diagnostics.Debug.WriteLine(tag + ": " + message);
            return 0;
        }
    }
}

namespace Android.Runtime
{
    public static class ResourceIdManager
    {
        public static void UpdateIdValues()
        {
        }
    }
}

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public string Theme { get; set; }
        public string Icon { get; set; }
        public string RoundIcon { get; set; }
        public bool MainLauncher { get; set; }
        public Content.PM.ConfigChanges ConfigurationChanges { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ServiceAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class IntentFilterAttribute : Attribute
    {
        public IntentFilterAttribute(string[] actions)
        {
            Actions = actions;
        }

        public string[] Actions { get; }
    }

    public class Activity : Context
    {
        public Intent Intent { get; internal set; }

        protected internal virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        protected internal virtual void OnNewIntent(Intent intent)
        {
        }

        protected internal virtual void OnPause()
        {
        }
    }

    public class Service : Context
    {
    }

    /// <summary>
    /// What Android itself does for the app: each call is a message on the main looper.
    /// </summary>
    public static class ActivityThread
    {
        /// <summary>
        /// The running activity.
        /// </summary>
        public static Activity Current { get; private set; }

        /// <summary>
        /// Creates the activity with its launch intent and calls OnCreate.
        /// </summary>
        public static T Launch<T>(Intent intent) where T : Activity, new()
        {
            var activity = new T { Intent = intent };
            Current = activity;
            Post(() => activity.OnCreate(null));
            return activity;
        }

        /// <summary>
        /// Hands an intent to the running activity, as ClearTop does.
        /// </summary>
        public static void NewIntent(Intent intent) => Post(() => Current.OnNewIntent(intent));

        /// <summary>
        /// Taps a notification: it is dismissed when it cancels itself, and its intent goes to
        /// the running activity.
        /// </summary>
        public static void Tap(Notification notification)
        {
            if (notification.AutoCancel)
                NotificationManager.FromContext(Current).Cancel(notification);
            NewIntent(notification.ContentIntent.Send());
        }

        /// <summary>
        /// Creates the service and calls it.
        /// </summary>
        public static void StartService<T>(Action<T> call) where T : Service, new() => Post(() => call(new T()));

        /// <summary>
        /// The activity leaves the screen.
        /// </summary>
        public static void Pause() => Post(() => Current.OnPause());

        static void Post(Action action) => Looper.MainLooper.Post(_ => action(), null);
    }

    [Flags]
    public enum PendingIntentFlags
    {
        UpdateCurrent = 0x8000000,
        OneShot = 0x40000000
    }

    /// <summary>
    /// A pending intent lives until it is sent, once when OneShot. Asking again for one with the
    /// same request code and activity hands back the living one, keeping its old extras unless
    /// UpdateCurrent puts the new intent's in.
    /// </summary>
    public class PendingIntent
    {
        static readonly Dictionary<(int, Type), PendingIntent> living = new Dictionary<(int, Type), PendingIntent>();

        readonly (int, Type) key;
        readonly PendingIntentFlags flags;

        PendingIntent((int, Type) key, Intent intent, PendingIntentFlags flags)
        {
            this.key = key;
            Intent = intent;
            this.flags = flags;
        }

        public Intent Intent { get; private set; }

        public static PendingIntent GetActivity(Context context, int requestCode, Intent intent, PendingIntentFlags flags)
        {
            var key = (requestCode, intent.Component);
            if (!living.TryGetValue(key, out var pending))
                living[key] = pending = new PendingIntent(key, intent, flags);
            else if (flags.HasFlag(PendingIntentFlags.UpdateCurrent))
                pending.Intent = intent;
            return pending;
        }

        internal Intent Send()
        {
            if (flags.HasFlag(PendingIntentFlags.OneShot))
                living.Remove(key);
            return Intent;
        }
    }

    public class Notification
    {
        public int SmallIcon { get; private set; }
        public string ContentTitle { get; private set; }
        public string ContentText { get; private set; }
        public bool AutoCancel { get; private set; }
        public PendingIntent ContentIntent { get; private set; }
        public string ChannelId { get; private set; }

        public class Builder
        {
            readonly Notification notification = new Notification();

            public Builder(Context context)
            {
            }

            public Builder SetSmallIcon(int icon) { notification.SmallIcon = icon; return this; }
            public Builder SetContentTitle(string title) { notification.ContentTitle = title; return this; }
            public Builder SetContentText(string text) { notification.ContentText = text; return this; }
            public Builder SetAutoCancel(bool autoCancel) { notification.AutoCancel = autoCancel; return this; }
            public Builder SetContentIntent(PendingIntent intent) { notification.ContentIntent = intent; return this; }
            public Builder SetChannelId(string channelId) { notification.ChannelId = channelId; return this; }

            public Notification Build() => notification;
        }
    }

    public enum NotificationImportance
    {
        High = 4
    }

    public class NotificationChannel
    {
        public NotificationChannel(string id, string name, NotificationImportance importance)
        {
            Id = id;
            Name = name;
            Importance = importance;
        }

        public string Id { get; }
        public string Name { get; }
        public NotificationImportance Importance { get; }
    }

    /// <summary>
    /// The notification shade: a notification replaces the one with the same id.
    /// </summary>
    public class NotificationManager
    {
        static readonly NotificationManager shade = new NotificationManager();

        public Dictionary<string, NotificationChannel> Channels { get; } = new Dictionary<string, NotificationChannel>();
        public Dictionary<int, Notification> Notifications { get; } = new Dictionary<int, Notification>();
        public Notification Newest { get; private set; }

        public static NotificationManager FromContext(Context context) => shade;

        public void CreateNotificationChannel(NotificationChannel channel) => Channels[channel.Id] = channel;

        public void Notify(int id, Notification notification)
        {
            Notifications[id] = notification;
            Newest = notification;
            Console.WriteLine($"NOTIFICATION {notification.ContentTitle}: {notification.ContentText}");
        }

        internal void Cancel(Notification notification)
        {
            foreach (var pair in new List<KeyValuePair<int, Notification>>(Notifications))
                if (pair.Value == notification)
                    Notifications.Remove(pair.Key);
            if (Newest == notification)
                Newest = null;
        }
    }
}
