using Xamarin.Forms;

namespace QUAVERIA.App.Portable
{
    /// <summary>
    /// The saved API key, kept in the application properties; null before sign-in.
    /// </summary>
    public static class Settings
    {
        public static string ApiKey => Application.Current.Properties.TryGetValue("ApiKey", out var key) ? (string)key : null;
    }
}
