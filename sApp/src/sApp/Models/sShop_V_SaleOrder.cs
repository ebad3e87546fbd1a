/*
 * Holds one sale order row for a bindable list. Every property has a backing field and a setter
 * that stores through SetProperty and raises a named notification only when that call returns
 * true. TotalAmount and TotalAmountEx, like the id and text pairs for customer, table and order
 * status, are set separately, and none is derived from another here. IsDisplayExtra is the only
 * member that drops null writes; IsFinish and the other nullable members accept null.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace sApp.Models
{
    public class sShop_V_SaleOrder : sApp.Mvvm.BindableBase
    {
        private Guid _id;
        private string _orderNo;
        private string _orderDateEx;
        private string _customer;
        /// <summary>
        /// Non-nullable, so TotalAmount always holds a number, starting at 0. TotalAmountEx is not
        /// refreshed when this value changes.
        /// </summary>
        private long _totalAmount;
        private string _totalAmountEx;
        private string _table;
        /// <summary>
        /// Nullable with no guard in IsFinish, so writing null clears a previous true or false and
        /// raises a notification.
        /// </summary>
        private bool? _isFinish;
        private string _orderStatus;
        private string _chosenCaption;
        private string _chosenColor;
        /// <summary>
        /// Starts false, and IsDisplayExtra drops null writes, so this field never holds null.
        /// </summary>
        private bool? _isDisplayExtra = false;
        private Guid? _idCustomer;
        private Guid? _idTable;
        private Guid? _idStaff;
        private long? _idOrderStatus;
        /// <summary>
        /// Latitude and Longtitude are kept as text rather than numbers. Nothing here parses or
        /// range-checks them.
        /// </summary>
        private string _latitude;
        private string _longtitude;
        /// <summary>
        /// These three ids are non-nullable Guid fields, unlike the Guid? ids in the order models,
        /// so they always hold a Guid and their setters need no null check.
        /// </summary>
        private Guid _idShop;
        private Guid _idBranch;
        private Guid _idOrg;

        public Guid Id
        {
            get { return _id; }
            set
            {
                // An equal assignment is not reported as a change by SetProperty, so nothing is
                // raised for it.
                if (SetProperty(ref _id, value))
                {
                    RaisePropertyChanged(nameof(Id));
                }
            }
        }
        public Guid? IdStaff
        {
            get { return _idStaff; }
            set
            {
                if (SetProperty(ref _idStaff, value))
                {
                    RaisePropertyChanged(nameof(IdStaff));
                }
            }
        }
        public string OrderNo
        {
            get { return _orderNo; }
            set
            {
                if (SetProperty(ref _orderNo, value))
                {
                    RaisePropertyChanged(nameof(OrderNo));
                }
            }
        }
        public string OrderDateEx
        {
            get { return _orderDateEx; }
            set
            {
                if (SetProperty(ref _orderDateEx, value))
                {
                    RaisePropertyChanged(nameof(OrderDateEx));
                }
            }
        }
        /// <summary>
        /// Setting IdCustomer does not look up or change Customer. The two are written
        /// independently, as are IdTable and Table.
        /// </summary>
        public Guid? IdCustomer
        {
            get { return _idCustomer; }
            set
            {
                if (SetProperty(ref _idCustomer, value))
                {
                    RaisePropertyChanged(nameof(IdCustomer));
                }
            }
        }
        public string Customer
        {
            get { return _customer; }
            set
            {
                if (SetProperty(ref _customer, value))
                {
                    RaisePropertyChanged(nameof(Customer));
                }
            }
        }
        public string Latitude
        {
            get { return _latitude; }
            set
            {
                if (SetProperty(ref _latitude, value))
                {
                    RaisePropertyChanged(nameof(Latitude));
                }
            }
        }
        public string Longtitude
        {
            get { return _longtitude; }
            set
            {
                if (SetProperty(ref _longtitude, value))
                {
                    RaisePropertyChanged(nameof(Longtitude));
                }
            }
        }
        public Guid? IdTable
        {
            get { return _idTable; }
            set
            {
                if (SetProperty(ref _idTable, value))
                {
                    RaisePropertyChanged(nameof(IdTable));
                }
            }
        }
        public string Table
        {
            get { return _table; }
            set
            {
                if (SetProperty(ref _table, value))
                {
                    RaisePropertyChanged(nameof(Table));
                }
            }
        }
        public long TotalAmount
        {
            get { return _totalAmount; }
            set
            {
                if (SetProperty(ref _totalAmount, value))
                {
                    RaisePropertyChanged(nameof(TotalAmount));
                }
            }
        }
        /// <summary>
        /// Publicly writable free text that nothing in this class assigns. It starts null and holds
        /// whatever the caller last set.
        /// </summary>
        public string TotalAmountEx
        {
            get { return _totalAmountEx; }
            set
            {
                if (SetProperty(ref _totalAmountEx, value))
                {
                    RaisePropertyChanged(nameof(TotalAmountEx));
                }
            }
        }
        public bool? IsFinish
        {
            get { return _isFinish; }
            set
            {
                if (SetProperty(ref _isFinish, value))
                {
                    RaisePropertyChanged(nameof(IsFinish));
                }
            }
        }
        public string OrderStatus
        {
            get { return _orderStatus; }
            set
            {
                if (SetProperty(ref _orderStatus, value))
                {
                    RaisePropertyChanged(nameof(OrderStatus));
                }
            }
        }
        /// <summary>
        /// The numeric status id and the OrderStatus text are stored separately, so changing one
        /// leaves the other as it was.
        /// </summary>
        public long? IdOrderStatus
        {
            get { return _idOrderStatus; }
            set
            {
                if (SetProperty(ref _idOrderStatus, value))
                {
                    RaisePropertyChanged(nameof(IdOrderStatus));
                }
            }
        }

        public Guid IdShop
        {
            get { return _idShop; }
            set
            {
                if (SetProperty(ref _idShop, value))
                {
                    RaisePropertyChanged(nameof(IdShop));
                }
            }
        }

        public Guid IdBranch
        {
            get { return _idBranch; }
            set
            {
                if (SetProperty(ref _idBranch, value))
                {
                    RaisePropertyChanged(nameof(IdBranch));
                }
            }
        }

        public Guid IdOrg
        {
            get { return _idOrg; }
            set
            {
                if (SetProperty(ref _idOrg, value))
                {
                    RaisePropertyChanged(nameof(IdOrg));
                }
            }
        }

        public string ChosenCaption
        {
            get { return _chosenCaption; }
            set
            {
                if (SetProperty(ref _chosenCaption, value))
                {
                    RaisePropertyChanged(nameof(ChosenCaption));
                }
            }
        }
        public string ChosenColor
        {
            get { return _chosenColor; }
            set
            {
                if (SetProperty(ref _chosenColor, value))
                {
                    RaisePropertyChanged(nameof(ChosenColor));
                }
            }
        }

        public bool? IsDisplayExtra
        {
            get
            {
                return _isDisplayExtra;
            }
            set
            {
                // The HasValue test short-circuits ahead of SetProperty, so a null write neither
                // stores nor notifies.
                if (value.HasValue && SetProperty(ref _isDisplayExtra, value))
                {
                    RaisePropertyChanged(nameof(IsDisplayExtra));
                }
            }
        }
    }
}
