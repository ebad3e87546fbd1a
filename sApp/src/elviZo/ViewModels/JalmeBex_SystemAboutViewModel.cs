/*
 * Supplies the size and the close actions for an about popup, and loads no data. LoadDataCommand
 * sizes the popup from the device screen, and the view binds to PopupWidth and PopupHeight.
 * ClosePopupCommand closes popups, while CloseCommand pops a page from the main navigation stack.
 * The class is registered with DependencyService, so other code can resolve the same instance.
 */
using elviZo.Azures;
using elviZo.Models;
using elviZo.Views;
using Rg.Plugins.Popup.Services;
using System;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;
[assembly: Xamarin.Forms.Dependency(typeof(elviZo.ViewModels.JalmeBex_SystemAboutViewModel))]

namespace elviZo.ViewModels
{
    public class JalmeBex_SystemAboutViewModel : ViewModelBase
    {
        bool _isFirstLoad;
        string _pageTitle;
        private string _callFrom = "";
        private double? _popupwidth;
        private double? _popupheight;
        /// <summary>
        /// DependencyService builds the registered instance through this constructor, which sets
        /// nothing.
        /// </summary>
        public JalmeBex_SystemAboutViewModel()
        {
        }

        /// <summary>
        /// Only stores CallFrom; nothing else in this class reads it.
        /// </summary>
        public JalmeBex_SystemAboutViewModel(string _callFrom)
        {
            CallFrom = _callFrom;
        }
        public bool IsFirstLoad
        {
            get => _isFirstLoad;
            set
            {
                if (SetProperty(ref _isFirstLoad, value))
                {
                    RaisePropertyChanged(nameof(IsFirstLoad));
                }
            }
        }

        public string PageTitle
        {
            get => _pageTitle;
            set
            {
                if (SetProperty(ref _pageTitle, value))
                {
                    RaisePropertyChanged(nameof(PageTitle));
                }
            }
        }
        public string CallFrom
        {
            get => _callFrom;
            set
            {
                if (SetProperty(ref _callFrom, value)) { RaisePropertyChanged(nameof(CallFrom)); }
            }
        }

        public double? PopupWidth
        {
            get => _popupwidth;
            set
            {
                if (SetProperty(ref _popupwidth, value))
                {
                    RaisePropertyChanged(nameof(PopupWidth));
                }
            }
        }

        public double? PopupHeight
        {
            get => _popupheight;
            set
            {
                if (SetProperty(ref _popupheight, value))
                {
                    RaisePropertyChanged(nameof(PopupHeight));
                }
            }
        }

        /// <summary>
        /// The popup is a third of the screen high and three quarters wide. For example, a 1080 x
        /// 2340 pixel screen at density 3 is 360 x 780 units, which gives about 270 x 260. The
        /// IsBusy check drops overlapping calls.
        /// </summary>
        public ICommand LoadDataCommand => new Command(async (e) =>
        {
            if (IsBusy) { return; }
            IsBusy = true;
            try
            {

                var mainDisplayInfo = DeviceDisplay.MainDisplayInfo;
                var density = mainDisplayInfo.Density;
                var height = 0.333333343267440796f;
                var width = 0.75f;

              
                PopupHeight = (mainDisplayInfo.Height / density) * height;
                PopupWidth = (mainDisplayInfo.Width / density) * width;

            }
            catch (Exception ex)
            {
                IsBusy = false;
            }
            finally
            {
                IsBusy = false;
            }
        }
                );

        [Obsolete]
        public ICommand ClosePopupCommand => new Command(async (e) =>
        {
            try
            {
                await PopupNavigation.PopAllAsync();
            }
            catch (Exception ex)
            {

            }
        }
                );


        /// <summary>
        /// Pops a page from the main navigation stack, unlike ClosePopupCommand, which closes
        /// popups.
        /// </summary>
        public ICommand CloseCommand => new Command(e =>
        {
            try
            {
                Xamarin.Forms.Application.Current.MainPage.Navigation.PopAsync();
            }
            catch (Exception ex)
            {

            }
        }
        );
    }
}
