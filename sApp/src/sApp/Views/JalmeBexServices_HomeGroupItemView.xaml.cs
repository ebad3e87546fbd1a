using XLabs;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Syncfusion.SfPullToRefresh.XForms;
using Syncfusion.ListView.XForms;
using sApp.ViewModels;
using static Syncfusion.ListView.XForms.SfListView;
using Syncfusion.DataSource;
using Xamarin.Essentials;

namespace sApp.Views
{
    public partial class JalmeBexServices_HomeGroupItemView : ContentView
    {
        public JalmeBexServices_IHomeViewModel jalmeBexServicesHomeVM;
        /// <summary>
        /// dataParent is cast with "as", so any other type, or null, leaves jalmeBexServicesHomeVM
        /// null without throwing; callers must pass the page's view model for it to be set.
        /// </summary>
        public JalmeBexServices_HomeGroupItemView(object dataParent)
        {
            InitializeComponent ();

            jalmeBexServicesHomeVM = dataParent as JalmeBexServices_IHomeViewModel;
            
            // The search bar is created only on iOS; on other platforms showroom gets no child
            // here.
            if (Device.RuntimePlatform == Device.iOS){
                var searchBar = new Syncfusion.XForms.SearchBar.SfSearchBar {
                    HeightRequest = 40,
                    TextColor = Color.Black
                };
                searchBar.SetDynamicResource(Syncfusion.XForms.SearchBar.SfSearchBar.PlaceholderProperty, "Keyword");
                searchBar.SetDynamicResource(Syncfusion.XForms.SearchBar.SfSearchBar.SearchIconProperty, "IconSearch");
                // Placed in row 0 of showroom.
                Grid.SetRow(searchBar, 0);
                showroom.Children.Add(searchBar);
            }
        }
    }
}
