/*
 * Binds this page to a view model resolved through DependencyService and hides its navigation bar.
 * A single tap on an item's gesture view makes that item the selected one and shows extra details
 * only for items sharing its Id. Other gesture types are ignored.
 */
using XLabs.Forms.Controls;
using sApp.ViewModels;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class sHome_SensorView : ContentPage
    {
        public sHome_IOTBoardViewModel VmsHome_IOTBoardViewModel { get; set; }

        public sHome_SensorView()
        {
            VmsHome_IOTBoardViewModel = DependencyService.Get<sHome_IOTBoardViewModel>();

            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            BindingContext = VmsHome_IOTBoardViewModel;
        }
        private void GesturesContentView_GestureRecognized(object sender, XLabs.Forms.Behaviors.GestureResult e)
        {
            var grid = (GesturesContentView)sender;
            // Throws InvalidCastException unless the tapped view's BindingContext is a
            // sHome_T_IOTBoard.
            var item = (sApp.Models.sHome_T_IOTBoard)grid.BindingContext;
            switch (e.GestureType)
            {
            case  XLabs.Forms.Controls.GestureType.SingleTap:
                    VmsHome_IOTBoardViewModel.SelectedItem = item;
                    // All is used only to visit items: the lambda always returns true, so every
                    // item is updated.
                    VmsHome_IOTBoardViewModel.Items.All(c => {
                        if (c.Id == item.Id)
                        {
                            c.IsDisplayExtra = true;
                        }
                        else
                        {
                            c.IsDisplayExtra = false;
                        }
                        return true;

                    });
                
                break;
            }
        }
    }
}
