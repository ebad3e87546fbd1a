using Com.Zebra.Rfid.Api3;
using sApp.Mvvm;
using sApp.ViewModels;

namespace sApp.Model
{
    /// <summary>
    /// The app's RFID reader (BindableBase.rfidModel): runs the inventories and passes the reader's
    /// events to the view model whose page is on screen (ViewModelBase.ReaderEventTarget).
    /// </summary>
    public class RfidModel : IRfidModel
    {
        private readonly RFIDReader reader = new RFIDReader();

        public RfidModel()
        {
            reader.TagRead += tags => ViewModelBase.ReaderEventTarget?.TagReadEvent(tags);
            reader.Status += e => ViewModelBase.ReaderEventTarget?.StatusEvent(e);
            ViewModelBase.ReaderEventTarget?.ReaderConnectionEvent(true);
        }

        public void PerformInventory()
        {
            reader.PerformInventory();
        }

        public void StopInventory()
        {
            reader.StopInventory();
        }
    }
}
