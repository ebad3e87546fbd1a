namespace sApp
{
    using System;
    using System.Globalization;
    using sApp.Local;
    using sApp.ViewModels;
    using sApp.Views;
    using Xamarin.Essentials;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    public partial class App : Application
    {
        public const string NotificationReceivedKey = "NotificationReceived";
        /// <summary>
        /// Backing field for CustomerData; it stays null until the getter first runs.
        /// </summary>
        private static sShop_CustomerStoreLocal customerData;

        /// <summary>
        /// Navigation for this app
        /// </summary>        
        public static INavigation Nav { get; set; }
        /// <summary>
        /// Both constructors fill this from DependencyService.
        /// </summary>
        public sTime_Org_AccountViewModel VmsTime_Org_AccountViewModel { get; set; }
        /// <summary>
        /// Only the bool constructor fills this, so after the parameterless constructor it keeps
        /// its default value.
        /// </summary>
        public sShop_All_TransTabbedPageViewModel VmsShop_TransTabbedPageViewModel { get; set; }

        /// <summary>
        /// Default start path: batch mode is seeded right after the XAML loads, before the view
        /// model is resolved, and SubscriptionTags gets eight slots.
        /// </summary>
        public App()
        {
            InitializeComponent();
            this.SetBatchmode();

            this.VmsTime_Org_AccountViewModel = DependencyService.Get<sTime_Org_AccountViewModel>();

            const string SyncfusionLicense = "YOUR_SYNCFUSION_LICENSE_KEY";
            Syncfusion.Licensing.SyncfusionLicenseProvider.RegisterLicense(SyncfusionLicense);

            // Array that holds the keys for the subscription tags of a subscriber
            try
            {
                // This constructor allots eight slots and the other allots three, so code that
                // reads the tags cannot rely on one fixed length.
                AppConstants.SubscriptionTags = new string[8];
            }
            catch (Exception)
            {
            }

            // Sets the default thread culture to Vietnamese
            CultureInfo.DefaultThreadCurrentCulture = new CultureInfo("vi-VN");

            // Wrapping the login view in a NavigationPage gives it a navigation stack for later
            // pushes.
            this.MainPage = new NavigationPage(new sStore_Client_LoginView());
        }

        /// <summary>
        /// Alternate start path that also resolves the transaction tabbed-page view model and seeds
        /// batch mode last, after the culture is set.
        /// </summary>
        public App(bool shallNavigate)
        {
            this.InitializeComponent();

            this.VmsTime_Org_AccountViewModel = DependencyService.Get<sTime_Org_AccountViewModel>();
            this.VmsShop_TransTabbedPageViewModel = DependencyService.Get<sShop_All_TransTabbedPageViewModel>();

            const string SyncfusionLicense = "YOUR_SYNCFUSION_LICENSE_KEY";
            Syncfusion.Licensing.SyncfusionLicenseProvider.RegisterLicense(SyncfusionLicense);

            // Array that holds the keys for the subscription tags of a subscriber
            try
            {
                AppConstants.SubscriptionTags = new string[3];
            }
            catch (Exception)
            {
            }

            // Sets the default thread culture to Vietnamese
            CultureInfo.DefaultThreadCurrentCulture = new CultureInfo("vi-VN");

            this.SetBatchmode();

            if (shallNavigate)
            {
                this.MainPage = new NavigationPage(new sStore_Client_LoginView());
                return;
            }

            this.MainPage = new NavigationPage(new sStore_Client_LoginView());
        }

        /// <summary>
        /// Writes "Auto" to the stored BatchModeType property only when no value exists yet, so an
        /// existing value is kept. It goes through Application.Current, which points at this App
        /// once the base constructor has run.
        /// </summary>
        private void SetBatchmode()
        {
            if (!Application.Current.Properties.ContainsKey("BatchModeType"))
            {
                Application.Current.Properties["BatchModeType"] = "Auto";
            }
        }

        /// <summary>
        /// Creates the shared instance on the first read and returns that same instance on every
        /// later read.
        /// </summary>
        public static sShop_CustomerStoreLocal CustomerData
        {
            get
            {
                if (customerData == null)
                {
                    customerData = new sShop_CustomerStoreLocal();
                }

                return customerData;
            }
        }

        /// <summary>
        /// The start, sleep and resume hooks are empty, so these lifecycle events add no behaviour
        /// here.
        /// </summary>
        protected override void OnStart()
        {
        }

        protected override void OnSleep()
        {
        }

        protected override void OnResume()
        {
        }
    }
}
