/*
 * Shows the last stored message. On construction it reads the "CurMessage" entry from secure
 * storage, deserializes it from JSON, and stores it in sStoreAppUserInfo.CurMessage. That message
 * becomes the only item in the list.
 */
[assembly: Xamarin.Forms.Dependency(typeof(sApp.ViewModels.sStore_Client_MessageViewModel))]

namespace sApp.ViewModels
{
    using System.Collections.ObjectModel;
    using System.Threading.Tasks;

    using Xamarin.Forms;
    using ZXing;
    using ZXing.Mobile;
    using ZXing.Net.Mobile.Forms;
    using Plugin.Media;
    using Plugin.Media.Abstractions;

    using sApp.Models;
    using sApp.Azures;
    using sApp.Views;
    using sApp.DependencyServices;
    using sApp.Favorite;

    using Newtonsoft.Json;
    using Xamarin.Essentials;

    public class sStore_Client_MessageViewModel : ViewModelBase
    {
        private ObservableCollection<sStore_T_Message> _items;

        sStore_MessageView page;

        public ObservableCollection<sStore_T_Message> Items
        {
            get => _items;
            set
            {
                if (SetProperty(ref _items, value))
                    RaisePropertyChanged(nameof(Items));
            }
        }

        public sStore_IDataStore<sStore_T_Message> DataStore => DependencyService.Get<sStore_IDataStore<sStore_T_Message>>() ?? new sStore_MessageDataStore();

        public sStore_Client_MessageViewModel()
        {
            Items = new ObservableCollection<sStore_T_Message>();

            // The constructor blocks on Result. Running GetAsync through Task.Run keeps its
            // continuation off the calling thread's context while it waits. With no stored entry,
            // the list stays empty.
            Task<string> task = Task.Run(() => SecureStorage.GetAsync("CurMessage"));

            if (task.Result != null)
            {
                sStoreAppUserInfo.CurMessage = JsonConvert.DeserializeObject<sStore_T_Message>(task.Result);

                Items.Add(sStoreAppUserInfo.CurMessage);
            }
        }
    }
}
