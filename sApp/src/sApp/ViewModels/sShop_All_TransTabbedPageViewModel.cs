/*
 * Holds the index of the active tab and asks a listening page to switch to it by sending a
 * SetActiveTab message through MessagingCenter, with this view model as the sender.
 */
using System.Windows.Input;
using Xamarin.Forms;
[assembly: Xamarin.Forms.Dependency(typeof(sApp.ViewModels.sShop_All_TransTabbedPageViewModel))]

namespace sApp.ViewModels
{
    public class sShop_All_TransTabbedPageViewModel : ViewModelBase
    {
        #region fields
        private int _tabIndex;
        #endregion

        #region Public Properties
        public int TabIndex
        {
            get { return _tabIndex; }
            set { SetProperty(ref _tabIndex, value); }
        }
        #endregion

        #region Commands

        public ICommand GoToTabCommand { get; set; }

        #endregion

        #region Constructor

        public sShop_All_TransTabbedPageViewModel()
        {
            InitCommands();
        }

        #endregion

        #region Command Methods

        public void InitCommands()
        {
            // Command(GoToTab) binds the parameterless overload, so the command sends the stored
            // TabIndex and ignores any command parameter.
            GoToTabCommand = new Command(GoToTab);
        }

        public void GoToTab()
        {
            MessagingCenter.Send(this, "SetActiveTab", TabIndex);
        }
        /// <summary>
        /// Sends the given index without storing it in TabIndex.
        /// </summary>
        public void GoToTab(int tabIndex)
        {
            MessagingCenter.Send(this, "SetActiveTab", tabIndex);
        }
        #endregion
    }
}
