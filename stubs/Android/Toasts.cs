// Stand-in for the Toasts.Forms.Plugin (Plugin.Toasts): shown toasts are kept and printed.
using System;
using System.Collections.Generic;
using Android.Content;

namespace Plugin.Toasts
{
    public interface IToastNotificator
    {
        void Notify(NotificationOptions options);
    }

    public class NotificationOptions
    {
        public string Title { get; set; }
        public string Description { get; set; }
    }

    public class ToastNotification : IToastNotificator
    {
        public static List<NotificationOptions> Shown { get; } = new List<NotificationOptions>();

        public static void Init(Context activity)
        {
        }

        public void Notify(NotificationOptions options)
        {
            // Only kept and printed here; the plugin itself puts the notification on the phone's
            // screen.
            Shown.Add(options);
            Console.WriteLine($"TOAST {options.Title}: {options.Description}");
        }
    }
}
