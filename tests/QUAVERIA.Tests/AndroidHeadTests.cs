using System.Linq;
using Android.Gms.Common;
using Plugin.Toasts;
using QUAVERIA.App.Portable.Views;
using Xunit;

namespace QUAVERIA.Tests
{
    public class AndroidHeadTests
    {
        [Fact]
        public void Launch_WithoutKey_ShowsSignIn_AndWarnsWhenPlayServicesAreMissing()
        {
            Phone.Launch();
            Phone.Until(() => Phone.Shown is LoginPage);
            Assert.IsType<ItemsPage>(Phone.Navigation.RootPage);
            Assert.DoesNotContain(ToastNotification.Shown, t => t.Title == "Device Incompatible");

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
    }
}
