/*
 * Keeps the Firebase device token in the Forms application properties and pushes it to the
 * service. OnTokenRefresh reads the new token and hands it to SendRegistrationToServer;
 * MainActivity also calls that method at startup. SendRegistrationToServer stores the token, and
 * does so only once a Forms application exists. It then calls the service through Call if an
 * "ApiKey" property is set. Any exception from storing or sending ends in a "Network error" toast.
 */
using System;
using System.IO;
using System.Net;
using System.Text;

using Android.App;
using Android.Util;

using Firebase.Iid;

using Newtonsoft.Json;

using Plugin.Toasts;

using QUAVERIA.Rest.Model.V1;

using Xamarin.Forms;

namespace QUAVERIA.App.Android
{
    [Service]
    [IntentFilter(new[] { "com.google.firebase.INSTANCE_ID_EVENT" })]
    public class FirebaseIIDService : FirebaseInstanceIdService
    {
        const string TAG = "FirebaseIIDService";

        // Read once when the type is initialised; a later change to ApiCall.BASE_URL is not picked
        // up here.
        public static Uri BASE_URL = Portable.Api.ApiCall.BASE_URL;

        public override void OnTokenRefresh()
        {
            var token = FirebaseInstanceId.Instance.Token;
            Log.Debug(TAG, "Refreshed token received");
            SendRegistrationToServer(token);
        }

        // Synchronous JSON request that returns the deserialised reply. A non-success HTTP status
        // makes GetResponse throw, so callers get an exception rather than a null result.
        public static ApiKeyResponse Call(string method, string path, string apiKey, UpdateTokenRequest data)
        {
            // A path starting with "/" replaces any path part of BASE_URL, so only its scheme,
            // host and port are kept.
            var web = WebRequest.CreateHttp(new Uri(BASE_URL, path));

            web.ContentType = "application/json";
            web.Method = method;
            web.Headers["X-API-Key"] = apiKey;

            string json = JsonConvert.SerializeObject(data);

            var bytes = Encoding.UTF8.GetBytes(json);
            // The body must be fully written and the stream closed before GetResponse sends the
            // request.
            using (var stream = web.GetRequestStream())
                stream.Write(bytes, 0, bytes.Length);

            using (var response = (HttpWebResponse)web.GetResponse())
            {
                using (var stream = response.GetResponseStream())
                using (var sr = new StreamReader(stream, Encoding.UTF8))
                    return JsonConvert.DeserializeObject<ApiKeyResponse>(sr.ReadToEnd());
            }
        }

        public static void SendRegistrationToServer(string token)
        {
            try
            {
                // Firebase can start this service before the app is loaded; there is then nowhere
                // to keep the token.
                if (Xamarin.Forms.Application.Current == null)
                    return;

                // Store latest token and type
                Xamarin.Forms.Application.Current.Properties["Token"] = token;
                Xamarin.Forms.Application.Current.Properties["TokenType"] = "FCM";

                // API Call /PUT /api/v1/auth/update
                if (Xamarin.Forms.Application.Current != null && Xamarin.Forms.Application.Current.Properties.ContainsKey("ApiKey"))
                {
                    var apiKey = (string)Xamarin.Forms.Application.Current.Properties["ApiKey"];

                    Call("PUT", "/api/v1/auth/update", apiKey, new UpdateTokenRequest 
                    {
                        token = token, tokenType = "FCM"
                    });
                }
            }
            catch (Exception)
            {
                // Relies on the toast service that MainActivity registers in OnCreate before
                // Firebase registration runs.
                var toaster = DependencyService.Get<IToastNotificator>();
                var toast = new NotificationOptions()
                {
                    Title = "Network error",
                    Description = "Failed to update device token to service"
                };
                toaster.Notify(toast);
            }
        }
    }
}
