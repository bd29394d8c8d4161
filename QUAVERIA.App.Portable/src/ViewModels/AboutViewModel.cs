/*
 * Gives an about screen a fixed title and a command that opens a web page in the device browser.
 */
using System;
using System.Windows.Input;
using Xamarin.Forms;

namespace QUAVERIA.App.Portable.ViewModels
{
	public class AboutViewModel : BaseViewModel
	{
		public AboutViewModel()
		{
			Title = "About";

			OpenWebCommand = new Command(() => Device.OpenUri(new Uri("https://xamarin.com/platform")));
		}

		public ICommand OpenWebCommand { get; }
	}
}
