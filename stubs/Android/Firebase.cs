// Stand-in for Xamarin.Firebase (Firebase, Firebase.Iid, Firebase.Messaging): the token Firebase issues and the services it calls.
using System.Collections.Generic;
using Android.App;
using Android.Content;

namespace Firebase
{
    public class FirebaseApp
    {
        public static FirebaseApp InitializeApp(Context context) => new FirebaseApp();
    }
}

namespace Firebase.Iid
{
    public class FirebaseInstanceId
    {
        public static FirebaseInstanceId Instance { get; } = new FirebaseInstanceId();

        /// <summary>
        /// Null until Firebase issues a token, which it does some time after the first start.
        /// </summary>
        public string Token { get; set; }
    }

    public class FirebaseInstanceIdService : Service
    {
        public virtual void OnTokenRefresh()
        {
        }
    }
}

namespace Firebase.Messaging
{
    public class FirebaseMessagingService : Service
    {
        public virtual void OnMessageReceived(RemoteMessage message)
        {
        }
    }

    public class RemoteMessage
    {
        readonly Notification notification;

        /// <summary>
        /// A message with neither title nor body is data-only: it has no notification payload.
        /// </summary>
        public RemoteMessage(IDictionary<string, string> data, string title, string body)
        {
            Data = data;
            if (title != null || body != null)
                notification = new Notification { Title = title, Body = body };
        }

        public IDictionary<string, string> Data { get; }

        public Notification GetNotification() => notification;

        public class Notification
        {
            public string Title { get; internal set; }
            public string Body { get; internal set; }
        }
    }
}
