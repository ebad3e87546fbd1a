/*
 * Restores the last stored message when the view model is built: it reads the "CurMessage" entry
 * from SecureStorage, deserializes the JSON into a JalmeBex_T_Message, keeps it in the shared
 * JalmeBexAppUserInfo.CurMessage and adds it to Items for binding, and the assembly attribute
 * registers the class with DependencyService.
 */
using Newtonsoft.Json;
using sApp.Azures;
using sApp.Favorite;
using sApp.Models;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
[assembly: Xamarin.Forms.Dependency(typeof(sApp.ViewModels.JalmeBex_Client_MessageViewModel))]

namespace sApp.ViewModels
{
    public class JalmeBex_Client_MessageViewModel : ViewModelBase
    {
        private ObservableCollection<JalmeBex_T_Message> _items;

        public ObservableCollection<JalmeBex_T_Message> Items
        {
            get { return _items; }
            set
            {
                if (SetProperty(ref _items, value))
                {
                    RaisePropertyChanged("Items");
                }
            }
        }

        public JalmeBex_IDataStore<JalmeBex_T_Message> DataStore => DependencyService.Get<JalmeBex_IDataStore<JalmeBex_T_Message>>() ?? new JalmeBex_MessageDataStore();

        private Views.JalmeBex_MessageView page;
        public JalmeBex_Client_MessageViewModel() {
            // GetAsync runs on the thread pool while Result blocks the constructor until the read
            // finishes; a missing key yields null and skips the restore.
            var storedTask = Task.Run(() => SecureStorage.GetAsync("CurMessage"));
            var value = storedTask.Result;

            if (value != null)
            {
                JalmeBexAppUserInfo.CurMessage = JsonConvert.DeserializeObject<JalmeBex_T_Message>(value);
                // Items is still null in a new instance, so it is created only when a stored
                // message exists and otherwise stays null.
                if (Items == null)
                {
                    Items = new ObservableCollection<JalmeBex_T_Message>();
                }
                Items.Add(JalmeBexAppUserInfo.CurMessage);
            }
        }
    }
}
