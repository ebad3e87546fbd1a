/*
 * Shows an order's detail lines in a data grid bound to a return-order view model taken from the
 * dependency service, with a step progress bar above them. Each constructor fetches the view
 * model, hides the navigation bar, builds the XAML tree, binds the page and hooks row sizing. The
 * constructor that takes an order also binds the progress bar to a return-shipment view model
 * built from that order. Tapping a detail row toggles its chosen state in the view model.
 */
#pragma warning disable 1591

using System.Linq;

namespace sApp.Views {
	// App/iCoffee/C.Org/Views/C.Sale/JalmeBex_SaleOrderDetailView.xaml
	[Xamarin.Forms.Xaml.XamlFilePathAttribute("App\\iCoffee\\C.Org\\Views\\C.Sale\\JalmeBex_SaleOrderDetailView.xaml")]
	[Xamarin.Forms.Xaml.XamlCompilationAttribute(Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
	public partial class JalmeBex_SaleOrderDetailView : global::Xamarin.Forms.ContentPage {
		
		/// <summary>
		/// These generated fields are assigned by InitializeComponent from the names in the XAML,
		/// so they are null until it has run.
		/// </summary>
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
		private global::Xamarin.Forms.Grid grdAll;
		
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
		private global::Syncfusion.SfDataGrid.XForms.SfDataGrid dataGrid;
		
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
		private global::Syncfusion.XForms.ProgressBar.SfStepProgressBar returnProgressBar;

        /// <summary>
        /// The page's binding context and the source of the DetailItems that the tap handler edits.
        /// </summary>
        public sApp.ViewModels.JalmeBex_ReturnOrderViewModel VmJalmeBex_ReturnOrderViewModel { get; set; }

        public JalmeBex_SaleOrderDetailView()
        {
            VmJalmeBex_ReturnOrderViewModel = Xamarin.Forms.DependencyService.Get<sApp.ViewModels.JalmeBex_ReturnOrderViewModel>();
            
            Xamarin.Forms.NavigationPage.SetHasNavigationBar(this, false);

            // Must come before the binding and the QueryRowHeight hookup below, because dataGrid
            // is only assigned here.
            InitializeComponent();
            
            this.BindingContext = VmJalmeBex_ReturnOrderViewModel;

            dataGrid.QueryRowHeight += DataGrid_QueryRowHeight;
        }

        public JalmeBex_SaleOrderDetailView(elviZo.Models.JalmeBex_T_ReturnOrder _order)
        {
            VmJalmeBex_ReturnOrderViewModel = Xamarin.Forms.DependencyService.Get<sApp.ViewModels.JalmeBex_ReturnOrderViewModel>();
            
            Xamarin.Forms.NavigationPage.SetHasNavigationBar(this, false);


            InitializeComponent();
            
            this.BindingContext = VmJalmeBex_ReturnOrderViewModel;

            // Giving the progress bar its own context overrides the page context it would
            // otherwise inherit, so only this control binds to the shipment view model.
            this.returnProgressBar.BindingContext = new elviZo.ViewModels.JalmeBex_ReturnShipmentViewModel(_order);


            dataGrid.QueryRowHeight += DataGrid_QueryRowHeight;
        }


        public JalmeBex_SaleOrderDetailView(string command_)
        {
            VmJalmeBex_ReturnOrderViewModel = Xamarin.Forms.DependencyService.Get<sApp.ViewModels.JalmeBex_ReturnOrderViewModel>();

            Xamarin.Forms.NavigationPage.SetHasNavigationBar(this, false);

            InitializeComponent();

            this.BindingContext = VmJalmeBex_ReturnOrderViewModel;

            dataGrid.QueryRowHeight += DataGrid_QueryRowHeight;
        }

        private void DataGrid_QueryRowHeight(object sender, Syncfusion.SfDataGrid.XForms.QueryRowHeightEventArgs e)
        {
            // Row 0 is the header and keeps its default height. Every other row gets a height
            // measured from its content, and setting Handled makes the grid use that value.
            if (e.RowIndex != 0)
            {
                e.Height = Syncfusion.SfDataGrid.XForms.SfDataGridHelpers.GetRowHeight(this.dataGrid, e.RowIndex);
                e.Handled = true;
            }
        }

        private void GesturesContentView_GestureRecognized(object sender, XLabs.Forms.Behaviors.GestureResult e)
        {
            var view = (XLabs.Forms.Controls.GesturesContentView)sender;
            // The cast throws if a tapped view's BindingContext is not an
            // JalmeBex_T_ReturnOrderDetailEx.
            var item = ((elviZo.Models.JalmeBex_T_ReturnOrderDetailEx)view.BindingContext);

            switch (e.GestureType)
            {
                case XLabs.Forms.Controls.GestureType.SingleTap:
                    
                    // The Where predicate toggles the item as a side effect and returns true.
                    // FirstOrDefault stops at the first item whose Id matches, so only that item
                    // is toggled and selected. If nothing matches, SelectedDetailItem becomes
                    // null.
                    this.VmJalmeBex_ReturnOrderViewModel.SelectedDetailItem =
                    this.VmJalmeBex_ReturnOrderViewModel.DetailItems
                        .Where(x => x.Id == item.Id).Where(c =>
                        {
                            c.IsDisplayExtra = !c.IsDisplayExtra;
                            if (c.IsDisplayExtra == true)
                            {
                                // Selecting a line whose quantity is 0 sets it to 1, while
                                // deselecting leaves the quantity as it is.
                                if( c.Quantity == 0) c.Quantity = 1;
                                c.ChosenCaption = sApp.Favorite.IconFont.CheckboxMarkedOutline;
                                c.ChosenColor = "Wheat";
                            }
                            else
                            {
                                c.ChosenCaption = sApp.Favorite.IconFont.CheckboxBlankOutline;
                                c.ChosenColor = "White";
                            }
                            return true;
                        }).FirstOrDefault();

                    break;

                // Double taps and long presses are ignored.
                case XLabs.Forms.Controls.GestureType.DoubleTap:
                case XLabs.Forms.Controls.GestureType.LongPress:
                    break;

                default:
                    break;
            }
        }
    }
}

#pragma warning restore 1591
