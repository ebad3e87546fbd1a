/*
 * Shows a dashboard page bound to a view model obtained from DependencyService, and handles long
 * presses on board items so that only the pressed item can show its extra content.
 */
using Corcav.Behaviors;
using elviZo.Models;
using elviZo.ViewModels;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace elviZo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class sHome_DashboardView : ContentPage
    {
        public sHome_IOTBoardViewModel VmsHome_IOTBoardViewModel { get; set; }
        public sHome_DashboardView()
        {
            // The view model is fetched before InitializeComponent and becomes the BindingContext
            // afterwards, so the XAML bindings resolve against it.
            VmsHome_IOTBoardViewModel = DependencyService.Get<sHome_IOTBoardViewModel>();

            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            BindingContext = VmsHome_IOTBoardViewModel;
        }


        private void GesturesContentView_GestureRecognized(object sender, XLabs.Forms.Behaviors.GestureResult e)
        {
            // The cast throws if the gesture view's BindingContext is not an sHome_T_IOTBoard.
            var SelectedObj = (sHome_T_IOTBoard)((XLabs.Forms.Controls.GesturesContentView)sender).BindingContext;

            switch (e.GestureType)
            {
                // Only long presses are handled, and other gesture types fall through without
                // effect.
                case XLabs.Forms.Controls.GestureType.LongPress:
                    VmsHome_IOTBoardViewModel.SelectedItem = SelectedObj;
                    // All is used here just to visit every item, since the lambda always returns
                    // true. Long-pressing an item that already shows its extra hides it again. Any
                    // other item's extra is always hidden.
                    VmsHome_IOTBoardViewModel.Items.All(c => {
                        if (c.Id != SelectedObj.Id)
                        {
                            c.IsDisplayExtra = false;
                            return true;
                        }
                        c.IsDisplayExtra = !c.IsDisplayExtra;
                        return true;
                    
                    });

                    break;
            }
        }
    }
}
