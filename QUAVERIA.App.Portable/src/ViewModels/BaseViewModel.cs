/*
 * Gives view models bindable busy and title properties whose setters go through the inherited
 * SetProperty helper to update them.
 */
using QUAVERIA.App.Portable.Helpers;

namespace QUAVERIA.App.Portable.ViewModels
{
	public class BaseViewModel : ObservableObject
	{
		bool isBusy = false;
		public bool IsBusy
		{
			get { return isBusy; }
			set { SetProperty(ref isBusy, value); }
		}

		string title = string.Empty;
		public string Title
		{
			get { return title; }
			set { SetProperty(ref title, value); }
		}
	}
}
