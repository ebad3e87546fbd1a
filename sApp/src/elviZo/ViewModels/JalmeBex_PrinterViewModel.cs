/*
 * Lists Bluetooth printers for selection. The constructor resolves the platform IBlueToothService
 * and starts with an empty Printers list and a blank SelectedPrinter, and FinPrintersCommand then
 * fills Printers from the service's device list.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows.Input;

using Xamarin.Forms;

using elviZo.Models;
using elviZo.Azures;
using Xamarin.Essentials;

namespace elviZo.ViewModels
{
    public class JalmeBex_PrinterViewModel : ViewModelBase
    {
        private readonly IBlueToothService _blueToothService;
        BtPrinter _printer;
        ObservableCollection<BtPrinter> _printers;
        BtPrinter _selectedPrinter;

        public JalmeBex_PrinterViewModel()
        {
            // Resolved once per view model through DependencyService, so each platform supplies
            // its own Bluetooth implementation.
            _blueToothService = DependencyService.Get<IBlueToothService>();
            SelectedPrinter = new BtPrinter();
            Printers = new ObservableCollection<BtPrinter>();
        }

        public BtPrinter Printer
        {
            get => _printer;
            set
            {
                if (SetProperty(ref _printer, value, nameof(Printer)))
                {
                    RaisePropertyChanged(nameof(Printer));
                }
            }
        }

        public BtPrinter SelectedPrinter
        {
            get => _selectedPrinter;
            set
            {
                if (SetProperty(ref _selectedPrinter, value, nameof(SelectedPrinter)))
                {
                    RaisePropertyChanged(nameof(SelectedPrinter));
                }
            }
        }

        public ObservableCollection<BtPrinter> Printers
        {
            get => _printers;
            set
            {
                if (SetProperty(ref _printers, value, nameof(Printers)))
                {
                    RaisePropertyChanged(nameof(Printers));
                }
            }
        }

        public ICommand FinPrintersCommand
        {
            get
            {
                return new Command(async(e) =>
                {
                    try
                    {
                        var lstBluetoothDevices = _blueToothService.GetDeviceList2();
                        // Printers is cleared and refilled in place, so views bound to it keep the
                        // same collection and see each change. Clearing happens only after
                        // GetDeviceList2 returns, so an exception from that lookup leaves the
                        // previous list in place.
                        Printers.Clear();
                        foreach (var printer in lstBluetoothDevices)
                        {
                            Printers.Add(printer);
                        }
                    }
                    catch (Exception) { }
                    
                });
            }
        }

    }
}
