/*
 * Holds one order status (a long id and a name) together with the chosen state and color a list
 * view can bind to. Each setter calls RaisePropertyChanged only when SetProperty returns true.
 */
using sApp.Mvvm;

namespace sApp.Models
{
    public class sShop_T_OrderStatus : BindableBase
    {

        private bool? _isChosen;
        private string _chosenColor;
        private long _id;
        private string _name;
        public long Id
        {
            get => _id;
            set
            {
                if (SetProperty(ref _id, value))
                {
                    RaisePropertyChanged(nameof(Id));
                }
            }
        }
        public string Name
        {
            get => _name;
            set
            {
                if (SetProperty(ref _name, value))
                {
                    RaisePropertyChanged(nameof(Name));
                }
            }
        }
        /// <summary>
        /// IsChosen has no null guard, so it may be true, false or null, and it starts null.
        /// </summary>
        public bool? IsChosen
        {
            get => _isChosen;
            set
            {
                if (SetProperty(ref _isChosen, value))
                {
                    RaisePropertyChanged(nameof(IsChosen));
                }
            }
        }
        /// <summary>
        /// ChosenColor is a plain string and is not checked as a color.
        /// </summary>
        public string ChosenColor
        {
            get => _chosenColor;
            set
            {
                if (SetProperty(ref _chosenColor, value))
                {
                    RaisePropertyChanged(nameof(ChosenColor));
                }
            }
        }
    }
}
