/*
 * Switches tabs by sending a "SetActiveTab" message through MessagingCenter, with this view model
 * as sender and an int tab index as argument, so subscribers must use that sender and argument
 * type. GoToTabCommand sends the current TabIndex, while the int overload sends the index it is
 * given.
 */
using System.Windows.Input;
using Xamarin.Forms;

[assembly: Xamarin.Forms.Dependency(typeof(elviZo.ViewModels.sStore_TransTabbedPageViewModel))]

namespace elviZo.ViewModels
{
    public class sStore_TransTabbedPageViewModel  : ViewModelBase
    {
        private int _tabIndex;
        public int TabIndex
        {
            get => _tabIndex;
            set
            {
                if (SetProperty(ref _tabIndex, value))
                    RaisePropertyChanged(nameof(TabIndex));
            }
        }

        public sStore_TransTabbedPageViewModel()
        {
            InitCommands();
        }

        public ICommand GoToTabCommand { get; set; }

        public void InitCommands()
        {
            GoToTabCommand = new Command(GoToTab);
        }
        public void GoToTab()
        {
            MessagingCenter.Send(this, "SetActiveTab", TabIndex);
        }

        public void GoToTab(int tabIndex)
        {
            MessagingCenter.Send(this, "SetActiveTab", tabIndex);
        }
    }
}
