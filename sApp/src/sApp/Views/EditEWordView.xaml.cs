/*
 * Code-behind for a page that edits a word's meanings: it binds to a shared view model and, on a
 * long press of a meaning row, expands that meaning while collapsing all others.
 */
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using XLabs.Forms.Behaviors;
using XLabs.Forms.Controls;
using sApp.Models;
using sApp.ViewModels;

namespace sApp.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class EditEWordView : ContentPage
	{
		public EditEWordViewModel VmEditEWordViewModel { get; set; }

		public EditEWordView()
		{
			// The global instance means every page resolving this view model shares its state.
			VmEditEWordViewModel = DependencyService.Get<EditEWordViewModel>(DependencyFetchTarget.GlobalInstance);


			NavigationPage.SetHasNavigationBar(this, false);


			InitializeComponent();

			BindingContext = VmEditEWordViewModel;
		}

		private void GesturesContentView_GestureRecognized(object sender, GestureResult e)
		{
			var item = (IStudy_EWordMeaning)((GesturesContentView)sender).BindingContext;

			VmEditEWordViewModel.EWordMeaningItem = item;

			switch (e.GestureType)
			{
				case GestureType.LongPress:
					
					try
					{
						// All is used as a loop; every branch returns true, so each item is
						// visited.
						VmEditEWordViewModel.EWordMeaningItems.All(c =>
						{
							if (c.Id == item.Id)
							{
								// A null flag stays null; true flips to false, so the row turns
								// White.
								c.IsDisplayExtra = c.IsDisplayExtra == null ? null : (bool?)!c.IsDisplayExtra;

								if (c.IsDisplayExtra == true)
									c.ChosenColor = "Wheat";
								else
									c.ChosenColor = "White";

								return true;
							}

							// Every other meaning is collapsed and uncoloured.
							c.ChosenColor = "White";
							c.IsDisplayExtra = false;
							return true;
						});
					}catch
					{ }
						break;
				case GestureType.SingleTap:
					break;
				case GestureType.DoubleTap:
					break;
			}
		}
	}
}
