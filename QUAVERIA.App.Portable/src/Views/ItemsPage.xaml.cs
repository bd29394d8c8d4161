/*
 * Shows a list of items and opens a different view depending on the kind of item chosen: alarms go
 * through the app's device display, items with a device open a device page, and all others open a
 * nested copy of this page. Each time the page appears it checks for a stored API key, sending the
 * user to sign in when none is found or loading items when the list is empty.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using QUAVERIA.App.Portable.Models;
using QUAVERIA.App.Portable.ViewModels;

namespace QUAVERIA.App.Portable.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ItemsPage : ContentPage
    {
        ItemsViewModel viewModel;

        public ItemsPage() : this(null)
        {
        }

        public ItemsPage(Item item)
        {
            InitializeComponent();

            BindingContext = viewModel = new ItemsViewModel(item);

            // Nested pages drop their toolbar items, so only the root list offers About and
            // Logout.
            if (item != null)
            {
                this.ToolbarItems.Clear();
            }
        }

        async void OnItemSelected(object sender, SelectedItemChangedEventArgs args)
		{
			var item = args.SelectedItem as Item;
			// Clearing the selection after navigating raises this event again with no item, which
			// is ignored here.
			if (item == null)
				return;
			if (item.IsAlarm)
			{
				await ((App)App.Current).ShowDeviceAsync(item.DeviceId);
			}
			else
			{
				if (item.DeviceId != null)
				{
					await Navigation.PushAsync(new DevicePage(item));
				}
				else
				{
					await Navigation.PushAsync(new ItemsPage(item));
				}

			}
			
            // Manually deselect item.
            ItemsListView.SelectedItem = null;
        }

		async void About_Clicked(object sender, EventArgs e)
		{
			await Navigation.PushAsync(new AboutPage());
		}

		async void Logout_Clicked(object sender, EventArgs e)
		{
			Application.Current.Properties.Remove("ApiKey");
			// An empty list is loaded again by the next sign-in, for its own user.
			viewModel.Items.Clear();
			await Login();
		}

		async Task Login()
		{
			// Popping first leaves the login page directly above the root list.
			await Navigation.PopToRootAsync();
			await Navigation.PushAsync(new LoginPage());
		}


		protected override void OnAppearing()
        {
            base.OnAppearing();

			// This also runs when returning from the login page, so the list loads after signing
			// in.
			RefreshAsync();
		}

        public async Task RefreshAsync()
        {
			if (!Application.Current.Properties.ContainsKey("ApiKey"))
			{
				await Login();
			}
			else if (viewModel.Items.Count == 0)
			{
				// Loading only an empty list keeps the items when coming back from a pushed page.
				viewModel.LoadItemsCommand.Execute(null);
			}
        }
    }
}
