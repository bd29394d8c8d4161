/*
 * Builds the About page from its compiled XAML and binds it to a new AboutViewModel each time the
 * page is constructed.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using QUAVERIA.App.Portable.ViewModels;

namespace QUAVERIA.App.Portable.Views {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class AboutPage : ContentPage {
		public AboutPage() {
			InitializeComponent();
			BindingContext = new AboutViewModel();
		}
	}
}
