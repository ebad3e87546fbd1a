/*
 * Hosts a web view named browser in a Xamarin.Forms page bound to a view model from
 * DependencyService, and shows the navigation bar only while away from one fixed URL.
 */
namespace sApp.Views
{
	[global::Xamarin.Forms.Xaml.XamlCompilation(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
	public partial class sTime_All_HomePageView : global::Xamarin.Forms.ContentPage
	{
		public elviZo.ViewModels.sTime_All_SchoolMessageViewModel VmsTime_All_SchoolMessageViewModel { get; set; }

		public sTime_All_HomePageView()
		{
			global::Xamarin.Forms.NavigationPage.SetHasNavigationBar(this, false);
			InitializeComponent();
			VmsTime_All_SchoolMessageViewModel = global::Xamarin.Forms.DependencyService.Get<elviZo.ViewModels.sTime_All_SchoolMessageViewModel>();
			BindingContext = VmsTime_All_SchoolMessageViewModel;
		}

		protected override bool OnBackButtonPressed()
		{
			// Back steps through the web view's history first; the default page pop runs only when
			// no earlier page remains.
			if (browser.CanGoBack)
			{
				browser.GoBack();
				return true;
			}
			return base.OnBackButtonPressed();
		}

		private void OnNavigating(object sender, global::Xamarin.Forms.WebNavigatingEventArgs args)
		{
			// This is an exact string comparison, so a trailing slash or query string counts as
			// leaving the page and shows the bar.
			global::Xamarin.Forms.NavigationPage.SetHasNavigationBar(this, args.Url != GetUrl());
		}

		private string GetUrl()
		{
			return "https://school.example/categories/tin-tuc-nha-truong";
		}
	}
}
