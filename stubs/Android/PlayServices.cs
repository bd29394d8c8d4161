// Stand-in for Xamarin.GooglePlayServices.Base (Android.Gms.Common): the Play services check answers Success unless a test sets another result.
using Android.Content;

namespace Android.Gms.Common
{
    public static class ConnectionResult
    {
        public const int Success = 0;
        public const int ServiceMissing = 1;
    }

    public class GoogleApiAvailability
    {
        public static GoogleApiAvailability Instance { get; } = new GoogleApiAvailability();

        /// <summary>
        /// What the check answers on this phone.
        /// </summary>
        public int Result { get; set; } = ConnectionResult.Success;

        public int IsGooglePlayServicesAvailable(Context context) => Result;

        public bool IsUserResolvableError(int errorCode) => errorCode == ConnectionResult.ServiceMissing;

        public string GetErrorString(int errorCode) => errorCode == ConnectionResult.ServiceMissing ? "SERVICE_MISSING" : "UNKNOWN_ERROR_CODE";
    }
}
