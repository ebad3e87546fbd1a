/*
 * Builds a three-step progress timeline for a return delivery, for display through Syncfusion's
 * step progress statuses. The constructor that takes an order chooses one of three fixed layouts
 * from the order's status number. Each step is created by CreateReturnShipmentInfo, which packs
 * its arguments into a detail object. All dates and times shown come from the order's OrderDate,
 * formatted as strings. The collection is filled once, during construction.
 */
using System.ComponentModel;
using System.Collections.ObjectModel;
using elviZo.Models;
 
namespace elviZo.ViewModels
{
    public class JalmeBex_ReturnShipmentViewModel : INotifyPropertyChanged
    {
        #region Property

        /// <summary>
        /// Backing field. It stays null unless the order constructor sees a status of 1, 2 or 3.
        /// </summary>
        private ObservableCollection<JalmeBex_ReturnShipmentDetail> returnShipmentInfoCollection;
        public ObservableCollection<JalmeBex_ReturnShipmentDetail> ReturnShipmentInfoCollection
        {
            get { return returnShipmentInfoCollection; }
            // The setter stores the reference without raising PropertyChanged.
            set { this.returnShipmentInfoCollection = value; }
        }
        #endregion

        #region Constructor
        /// <summary>
        /// Leaves the collection null; only the order constructor fills it.
        /// </summary>
        public JalmeBex_ReturnShipmentViewModel()
        {
        }

        /// <summary>
        /// The order must not be null, because its status is read first. The steps always keep the
        /// same order (Đã chốt đơn, Đang giao hàng, Đã giao hàng). Status 1 completes the first
        /// step, 2 the first two, and 3 all three. Any other status leaves the collection null.
        /// </summary>
        public JalmeBex_ReturnShipmentViewModel(JalmeBex_T_ReturnOrder order)
        {
            if (order.IdOrderStatus == 1)
            {
                this.ReturnShipmentInfoCollection = new ObservableCollection<JalmeBex_ReturnShipmentDetail>();
                // Date and time are split into two strings: day-month-four-digit-year with
                // hyphens, and a 24-hour clock with seconds. A null OrderDate yields null strings
                // via the ?. operator.
                this.ReturnShipmentInfoCollection.Add(this.CreateReturnShipmentInfo("Đã chốt đơn", "Chuẩn bị giao hàng", order.OrderDate?.ToString("dd-MM-yyyy"), order.OrderDate?.ToString("HH:mm:ss"), Syncfusion.XForms.ProgressBar.StepStatus.Completed, 100));
                // At status 1 the second step is InProgress but its progress value is 0. The third
                // step is NotStarted, and both have empty date and time strings.
                this.ReturnShipmentInfoCollection.Add(this.CreateReturnShipmentInfo("Đang giao hàng", "", "", "", Syncfusion.XForms.ProgressBar.StepStatus.InProgress, 0));
                this.ReturnShipmentInfoCollection.Add(this.CreateReturnShipmentInfo("Đã giao hàng", "", "", "", Syncfusion.XForms.ProgressBar.StepStatus.NotStarted, 0));
            }
            else if (order.IdOrderStatus == 2)
            {
                this.ReturnShipmentInfoCollection = new ObservableCollection<JalmeBex_ReturnShipmentDetail>();
                this.ReturnShipmentInfoCollection.Add(this.CreateReturnShipmentInfo("Đã chốt đơn", "Chuẩn bị giao hàng", order.OrderDate?.ToString("dd-MM-yyyy"), order.OrderDate?.ToString("HH:mm:ss"), Syncfusion.XForms.ProgressBar.StepStatus.Completed, 100));
                // At status 2 the second step is Completed with progress 50 and shows OrderDate,
                // the same timestamp as the first step. The third step becomes InProgress.
                this.ReturnShipmentInfoCollection.Add(this.CreateReturnShipmentInfo("Đang giao hàng", "", order.OrderDate?.ToString("dd-MM-yyyy"), order.OrderDate?.ToString("HH:mm:ss"), Syncfusion.XForms.ProgressBar.StepStatus.Completed, 50));
                this.ReturnShipmentInfoCollection.Add(this.CreateReturnShipmentInfo("Đã giao hàng", "", "", "", Syncfusion.XForms.ProgressBar.StepStatus.InProgress, 0));
            }
            else if (order.IdOrderStatus == 3)
            {
                this.ReturnShipmentInfoCollection = new ObservableCollection<JalmeBex_ReturnShipmentDetail>();
                // At status 3 the first step's description differs from the one used for statuses
                // 1 and 2. All three steps show OrderDate, and their progress values are 100, 50
                // and 0.
                this.ReturnShipmentInfoCollection.Add(this.CreateReturnShipmentInfo("Đã chốt đơn", "Nhà giặt đã thu nhận hàng", order.OrderDate?.ToString("dd-MM-yyyy"), order.OrderDate?.ToString("HH:mm:ss"), Syncfusion.XForms.ProgressBar.StepStatus.Completed, 100));
                this.ReturnShipmentInfoCollection.Add(this.CreateReturnShipmentInfo("Đang giao hàng", "", order.OrderDate?.ToString("dd-MM-yyyy"), order.OrderDate?.ToString("HH:mm:ss"), Syncfusion.XForms.ProgressBar.StepStatus.Completed, 50));
                this.ReturnShipmentInfoCollection.Add(this.CreateReturnShipmentInfo("Đã giao hàng", "", order.OrderDate?.ToString("dd-MM-yyyy"), order.OrderDate?.ToString("HH:mm:ss"), Syncfusion.XForms.ProgressBar.StepStatus.Completed, 0));
            }
        }

        /// <summary>
        /// Tạo thông tin chi tiết cho khách hàng.
        /// </summary>
        /// <param name="title">Title.</param>
        /// <param name="description">Description.</param>
        /// <param name="date">Date.</param>
        /// <param name="time">Time.</param>
        /// <param name="status">Status.</param>
        /// <param name="progress">Progress.</param>
        public JalmeBex_ReturnShipmentDetail CreateReturnShipmentInfo( string title,  string description,  string date,  string time, Syncfusion.XForms.ProgressBar.StepStatus status, int progress)
        {
            // Uses an object initializer and stores every argument as given, with no validation,
            // so empty or null strings pass straight to the view.
            return new JalmeBex_ReturnShipmentDetail() { Title = title, Description = description, Date = date, Time = time, Status = status, ProgressValue = progress };
        }
        #endregion

        #region Interface member

        /// <summary>
        /// Occurs when property changed.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion
    }
}
