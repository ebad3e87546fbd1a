/*
 * Lets pages change the active tab by publishing "SetActiveTab" through MessagingCenter with an
 * int index; the switch itself happens in whatever subscriber listens for that message.
 */
using System.Windows.Input;
using Xamarin.Forms;
[assembly: Xamarin.Forms.Dependency(typeof(elviZo.ViewModels.JalmeBex_TransTabbedPageViewModel))]

namespace elviZo.ViewModels
{
    public class JalmeBex_TransTabbedPageViewModel : ViewModelBase
    {
        private int _tabIndex;
        public int TabIndex
        {
            get => _tabIndex;
            set
            {
                if (SetProperty(ref _tabIndex, value))
                    RaisePropertyChanged("TabIndex");
            }
        }
        public ICommand GoToTabCommand { get; set; }

        public JalmeBex_TransTabbedPageViewModel()
        {
            InitCommands();
        }

        public void InitCommands()
        {
            // The method group resolves to the parameterless overload, so the bound command
            // ignores its parameter and sends the current TabIndex.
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
