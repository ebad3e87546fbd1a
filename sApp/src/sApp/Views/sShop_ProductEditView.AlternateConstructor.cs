/*
 * Sets up a product edit page: the constructor builds the XAML components, configures the combo
 * box dropdown templates and records the page size at construction. After OnLoaded runs, every
 * size change in landscape widens stkStandardWidth to the page width. Assigning Stacklayout
 * disables the assigned view when the user's M_SHOP rights level is below 3.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Syncfusion.SfComboBox.XForms;
namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class sShop_ProductEditView : ContentPage
    {

        void OnLoaded(object sender, System.EventArgs args)
        {
            // Each call to OnLoaded adds another subscription, so the handler then runs on every
            // later size change.
            SizeChanged += sShop_ProductEditView_SizeChanged;
        }

        private void sShop_ProductEditView_SizeChanged(object sender, EventArgs e)
        {
            // Only landscape updates the cap: at 800x480, MaximumWidthRequest becomes 800, while
            // portrait sizes keep the last value.
            if (Width > Height)
                stkStandardWidth.MaximumWidthRequest = Width;
        }


        private double _measureWidth;
        private double _measureHeight;

        private double _layoutX;
        private double _layoutY;
        private double _layoutWidth;
        private double _layoutHeight;
        private Xamarin.Forms.View content;
        /// <summary>
        /// to set ReadOnly mode if necessary
        /// </summary>
        public Xamarin.Forms.View Stacklayout
        {
            get { return this.Content; }
            set
            {
                content = value;
                if (Settings.Get_Employee_General_User_Rights("'M_SHOP'") < 3)
                {
                    // A disabled view in Xamarin.Forms also blocks input to its child views.
                    content.IsEnabled = false;
                }
            }
        }
        public sShop_ProductEditView()
        {
            InitializeComponent();

            InitializeComboboxTemplate();
            InitializeComboboxTemplateemp();


            // Read before any layout pass, so these hold the page's size at construction.
            _measureWidth = Width;
            _measureHeight = Height;
        }
        //---- set combobox template ----
        void InitializeComboboxTemplateemp()
        {

            // Each dropdown item is a centred horizontal row with a 19-unit-wide image bound to
            // ImageURI beside a label bound to Name.
            cmb_Status.DropDownStyle.DropDownItemTemplate = new DataTemplate(() =>
            {
                var nestedStackLayout = new StackLayout { Orientation = Xamarin.Forms.StackOrientation.Horizontal, VerticalOptions = LayoutOptions.Center, };
                var image = new Image();
                image.SetBinding(Image.SourceProperty, "ImageURI");
                image.WidthRequest = 19;
                image.VerticalOptions = LayoutOptions.Center;
                nestedStackLayout.Children.Add(image);
                var aglabel = new Label();
                aglabel.SetBinding(Label.TextProperty, "Name");
                aglabel.VerticalOptions = LayoutOptions.Center;
                aglabel.VerticalTextAlignment = TextAlignment.Center;
                nestedStackLayout.Children.Add(aglabel);
                return nestedStackLayout;


            });
        }
    }
}
