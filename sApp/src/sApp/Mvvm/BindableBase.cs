using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace sApp.Mvvm
{
    /// <summary>
    /// The RFID reader the view models start and stop an inventory on.
    /// </summary>
    public interface IRfidModel
    {
        void PerformInventory();
        void StopInventory();
    }

    /// <summary>
    /// Base of every model and view model: change notification for bound properties.
    /// </summary>
    public class BindableBase : INotifyPropertyChanged
    {
        /// <summary>
        /// The app's one RFID reader; null until a reader is connected.
        /// </summary>
        public static IRfidModel rfidModel;

        public event PropertyChangedEventHandler PropertyChanged;

        public bool SetProperty<T>(ref T storage, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(storage, value))
                return false;
            storage = value;
            RaisePropertyChanged(propertyName);
            return true;
        }

        public void RaisePropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        protected void OnPropertyChanged(string propertyName)
        {
            RaisePropertyChanged(propertyName);
        }
    }
}
