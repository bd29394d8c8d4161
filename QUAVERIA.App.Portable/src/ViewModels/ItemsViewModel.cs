/*
 * Backs a list page of locations, devices and alarms. It is created with no parent for the root or
 * with a parent Item for a sub-level. The parent's LocationId is passed to the data store on each
 * load, with the same busy guard and error alert as the chart page.
 */
using System;
using QUAVERIA.App.Portable.Helpers;
using QUAVERIA.App.Portable.Models;
using QUAVERIA.App.Portable.Services;
using Xamarin.Forms;
using System.Threading.Tasks;

namespace QUAVERIA.App.Portable.ViewModels
{
    public class ItemsViewModel : BaseViewModel
    {
        /// <summary>
        /// Stays 0 when there is no parent, the value that LocationDataStore.GetItemsAsync treats
        /// as the root level.
        /// </summary>
        int parentId = 0;
        public IDataStore<Item, int> DataStore => DependencyService.Get<IDataStore<Item, int>>();
        public ObservableRangeCollection<Item> Items { get; set; }
        public Command LoadItemsCommand { get; set; }
        public ItemsViewModel() : this(null){}

        public ItemsViewModel(Item parent){
            if (parent == null){
                Title = "Locations";
            }else{
                Title = parent.Name;
                parentId = parent.LocationId;
            }
            Items = new ObservableRangeCollection<Item>();
            LoadItemsCommand = new Command(async () => await ExecuteLoadItemsCommand());
        }

        async Task ExecuteLoadItemsCommand()
        {
            if (IsBusy)
                return;

            IsBusy = true;

            try
            {
                // The list is cleared before the fetch, so a failed load leaves it empty rather
                // than stale.
                Items.Clear();
                var items = await DataStore.GetItemsAsync(parentId);
                Items.ReplaceRange(items);
            }
            catch (Exception)
            {
                MessagingCenter.Send(new MessagingCenterAlert
                {
                    Title = "Error",
                    Message = "Unable to load items.",
                    Cancel = "OK"
                }, "message");
            }
            finally
            {
                IsBusy = false;
            }
        }
    }
}
