    /*
     * Shows one maintenance work record on a Xamarin.Forms page with its navigation bar hidden.
     * Each constructor builds the XAML layout, gets the maintain view model from DependencyService
     * and makes it the binding context. DependencyService.Get returns one global instance by
     * default, so this page shares that view model's state with anything else that fetches it.
     */
    using Xamarin.Forms;


    using System.Runtime;
    using Xamarin.Essentials;
    using Xamarin.Forms.Xaml;


    using sApp.CustomRenderer;
    using sApp.Models;
    using sApp.ViewModels;

    namespace sApp.Views
    {
        public partial class JalmeBex_MaintainWorkDetailView : ContentPage
        {
                /// <summary>
                /// Replacing this after construction leaves BindingContext on the instance the
                /// constructor set.
                /// </summary>
                public JalmeBex_MaintainViewModel VmJalmeBex_MaintainViewModel { set; get; }

                public JalmeBex_MaintainWorkDetailView()
                {
                    NavigationPage.SetHasNavigationBar(this, false); 
                    InitializeComponent();

                    VmJalmeBex_MaintainViewModel = DependencyService.Get<JalmeBex_MaintainViewModel>();

                    this.BindingContext = VmJalmeBex_MaintainViewModel;
                }

                /// <summary>
                /// The string argument is never read, so this behaves like the parameterless
                /// constructor.
                /// </summary>
                public JalmeBex_MaintainWorkDetailView(string abc)
                {
                    NavigationPage.SetHasNavigationBar(this, false); 
                    InitializeComponent();

                    VmJalmeBex_MaintainViewModel = DependencyService.Get<JalmeBex_MaintainViewModel>();

                    this.BindingContext = VmJalmeBex_MaintainViewModel;
                }
	        public JalmeBex_MaintainWorkDetailView(JalmeBex_T_MaintainWork _maintainwork)
                {
                    NavigationPage.SetHasNavigationBar(this, false);
                    InitializeComponent();

                    VmJalmeBex_MaintainViewModel = DependencyService.Get<JalmeBex_MaintainViewModel>();

		    // Set before BindingContext so the bindings see this record when first applied. On the
		    // shared instance it replaces any selection made elsewhere.
		    VmJalmeBex_MaintainViewModel.SelectedItem = _maintainwork;

                    this.BindingContext = VmJalmeBex_MaintainViewModel;
                }
        }

    }
