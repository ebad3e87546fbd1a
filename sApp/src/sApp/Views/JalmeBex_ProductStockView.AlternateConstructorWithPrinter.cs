/*
 * Part of a product stock page: the constructor sets the search box icons from app resources and
 * reloads the view model's data whenever the out-of-stock switch flips, while tapping a printer
 * frame opens a modal print page for the current item. The tap handler reads from the Printer
 * collection, so it only acts once that collection holds entries.
 */
using Newtonsoft.Json;
using sApp.Model;
using sApp.ViewModels;
using System;
using System.Collections.ObjectModel;
using System.Diagnostics;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using XLabs.Forms.Behaviors;
using XLabs.Forms.Controls;

namespace sApp.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class JalmeBex_ProductStockView : ContentPage
	{
		JalmeBex_ProductStockViewModel viewModel = null;

		public JalmeBex_ProductStockView()
		{
			InitializeComponent();

			// Leaves _QrcCode true after construction, whatever its earlier value.
			if (_QrcCode == false)
			{
				_QrcCode = true;
			}

			SearchBox.QueryIconSource = Application.Current.Resources["QueryIconOrange"] as FontImageSource;
			SearchBox.ClearIconSource = Application.Current.Resources["ClearIconOrange"] as FontImageSource;

			// The null-conditional call makes a toggle do nothing while viewModel is still null.
			OutOfStockProductSwitch.Toggled += (oi, eo) =>
			{
				viewModel?.InitdataAsync();
			};


		}

		public async static void RefreshKPIVisibilityAsync()
		{
			try
			{ }
			catch (Exception ex)
			{ }
		}

		protected override async void OnAppearing()
		{
			try
			{
				HideKeyboard();
			}
			catch (Exception ex)
			{
				Debug.WriteLine(ex.Message);
			}
		}

		async void TagLendListView_ItemTapped(object sender, ItemTappedEventArgs e)
		{
		}

		#region StockItemTemplate
		DataTemplate StockItemTemplate => new DataTemplate(LoadStockItemTemplate);

		#endregion StockItemTemplate

		#region PrintOptionChecking
		ObservableCollection<Printer> Printer = new ObservableCollection<Printer>();
		#endregion PrintOptionChecking

		async void PrintButton_Clicked(System.Object sender, System.EventArgs e)
		{
		}


		private async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
		{
			// The frame's BindingContext must be a string holding a valid index into Printer, or
			// int.Parse or the indexer throws; for example "1" picks the second printer.
			if (Printer.Count > 0)
			{
				Frame selectedFrame = (Frame)sender;

				// index
				int index = int.Parse((String)((Frame)sender).BindingContext);

				var fragment = Printer[index];

				// A printer with an empty name opens nothing.
				if (!string.IsNullOrEmpty(fragment.Name))
				{
					string url = "http://print.example/sku/skuprint.php?s=" + unique_ID;

					PrintView printView = new PrintView(url, fragment.Name, _Server);
					await Navigation.PushModalAsync(printView);
				}
			}
		}

		


		/// <summary>
		/// Pops the topmost modal page off the navigation stack.
		/// </summary>
		async void ExitPrinterView_Clicked(System.Object sender, System.EventArgs e)
		{
			await Navigation.PopModalAsync();
		}

	}
}
