/*
 * Loads the message list. It seeds Items with the one message saved in secure storage under the
 * key "CurMessage" and also keeps that message in sStoreAppUserInfo.CurMessage.
 */
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using sApp.Azures;
using sApp.Models;
using Xamarin.Essentials;
using Xamarin.Forms;
using Newtonsoft.Json;
using sApp.Favorite;
using sApp.Views;

[assembly: Xamarin.Forms.Dependency(typeof(sApp.ViewModels.sStore_MessageViewModel))]

namespace sApp.ViewModels
{
    public class sStore_MessageViewModel : ViewModelBase
    {
        private ObservableCollection<sStore_T_Message> _items;
        public ObservableCollection<sStore_T_Message> Items
        {
            get { return _items; }
            set
            {
                if (SetProperty(ref _items, value))
                {
                    this.RaisePropertyChanged(nameof(Items));
                }
            }
        }

        /// <summary>
        /// Falls back to a new sStore_MessageDataStore on each access when nothing is registered.
        /// </summary>
        public sStore_IDataStore<sStore_T_Message> DataStore => DependencyService.Get<sStore_IDataStore<sStore_T_Message>>() ?? new sStore_MessageDataStore();

        sStore_MessageView page;
        public sStore_MessageViewModel()
        {
            Items = new ObservableCollection<sStore_T_Message>();

            // Task.Run unwraps the async read. Reading task.Result blocks the constructor until
            // secure storage answers. A missing key gives null, and then nothing is added.
            var task = Task.Run(() =>
            {
                return SecureStorage.GetAsync("CurMessage");
            });

            if (task.Result != null)
            {
                sStoreAppUserInfo.CurMessage = JsonConvert.DeserializeObject<sStore_T_Message>(task.Result);
                Items.Add(sStoreAppUserInfo.CurMessage);
            }
        }
    }
}
