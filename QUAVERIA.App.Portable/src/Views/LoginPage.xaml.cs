/*
 * Signs a user in, with the entries bound to the page's own LoginData, which is prefilled with the
 * stored username. A click or completed entry builds a mobile auth request, adding any stored
 * token, and awaits an API key. With a key, the key and username are stored and the stack pops to
 * root; otherwise an alert is shown.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using QUAVERIA.Rest.Model.V1;
using QUAVERIA.App.Portable.Api;
using QUAVERIA.App.Portable.Models;
using System.Runtime;

namespace QUAVERIA.App.Portable.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class LoginPage : ContentPage
	{
		const double MIN_HEIGHT_WITH_LOGO = 600;
		public LoginData Login { get; set; }

		public LoginPage()
		{
			InitializeComponent();
			Login = new LoginData();
			if (Application.Current.Properties.ContainsKey("Username"))
				Login.Username = (string)Application.Current.Properties["Username"];
            NavigationPage.SetHasBackButton(this, false);

			BindingContext = this;
		}

		/// <summary>
		/// Write-only switch that turns the button and both entries off or on together around a
		/// request.
		/// </summary>
		bool UiEnabled { set {LoginButton.IsEnabled = UsernameEntry.IsEnabled = PasswordEntry.IsEnabled = value; } }

        async void Login_Clicked(object sender,  EventArgs e)
		{
			try
			{
				// Add the token, if we have one, so that the user doesn't have to log in with their creds.
				AuthMobileRequest authMobile = new AuthMobileRequest
				{
					userName = Login.Username,
					password = Login.Password,
					comment = "Mobile App"
				};
                if (Application.Current.Properties.ContainsKey ("Token"))
				{
					authMobile.token = (string)Application.Current.Properties["Token"];
					authMobile.tokenType = (string)Application.Current.Properties["TokenType"];
				}

				UiEnabled = false;
				ApiKeyResponse response = null;
				// Re-enables input before rethrowing, so the form is usable again once the outer
				// catch shows its alert.
				try
				{
					response = await ApiCall.GenerateKeyAsync(authMobile);
				}
				catch(Exception) { UiEnabled = true; throw; }
				// A response with no key is a refused sign-in.
				if (response.apiKey != null)
				{
					// Storing the username here is what prefills it in the constructor next time.
					Application.Current.Properties["ApiKey"] =  response.apiKey;
					Application.Current.Properties["Username"] = Login.Username;
					await Navigation.PopToRootAsync();
				}
				else
				{
					UiEnabled = true;
					DisplayAlert("Invalid Credentials", "Login Failed", "OK");
				}
			}
			catch(Exception)
			{
				DisplayAlert("Invalid Credentials", "Login Failed", "OK");
			}
		}
    
		protected override void OnAppearing()
		{
			// Hides the logo when the page is shorter than 600 units. For example, a height of 568
			// drops it.
			if (Application.Current.MainPage.Height < MIN_HEIGHT_WITH_LOGO)
			{
				LogoImage.IsVisible = false;
			}
			UsernameEntry.Focus();
			base.OnAppearing();
		}

		/// <summary>
		/// Focuses the first empty field and submits only when both username and password are set.
		/// </summary>
		void Login_If_Complete(object sender, EventArgs e)
		{
			if (string.IsNullOrEmpty(Login.Username))
			{
				UsernameEntry.Focus();
			}
			else if (string.IsNullOrEmpty(Login.Password))
			{
				PasswordEntry.Focus();
			}
			else
			{
				Login_Clicked(null, null);
			}
		}

        void Sign_Up_Clicked(object sender, EventArgs e)
        {
            Device.OpenUri(new Uri("https://signup.example/Account/Register"));
        }
	}
}
