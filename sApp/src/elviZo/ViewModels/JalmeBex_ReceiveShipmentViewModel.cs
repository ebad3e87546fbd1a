/*
 * Builds a three-step progress timeline for a received order, for display through Syncfusion's
 * step progress statuses. The constructor that takes an order chooses one of three fixed layouts
 * from the order's status number. Each step is made by CreateReceiveShipmentInfo, which only packs
 * its arguments into a detail object. Dates and times reach the view as preformatted strings. The
 * collection is filled once, during construction, and nothing else in the class changes it.
 */
using System.ComponentModel;
using System.Collections.ObjectModel;
using elviZo.Models;
 
namespace elviZo.ViewModels
{
    public class JalmeBex_ReceiveShipmentViewModel : INotifyPropertyChanged
    {
        #region Property

        /// <summary>
        /// Backing field. It stays null unless the order constructor sees a status of 1, 2 or 3.
        /// </summary>
        private ObservableCollection<JalmeBex_ReceiveShipmentDetail> receiveShipmentInfoCollection;
        public ObservableCollection<JalmeBex_ReceiveShipmentDetail> ReceiveShipmentInfoCollection
        {
            get { return receiveShipmentInfoCollection; }
            // The setter stores the reference without raising PropertyChanged.
            set { this.receiveShipmentInfoCollection = value;  }
        }
        #endregion

        #region Constructor
        /// <summary>
        /// Leaves the collection null; only the order constructor fills it.
        /// </summary>
        public JalmeBex_ReceiveShipmentViewModel()
        {
        }

        /// <summary>
        /// The order must not be null, because its status is read first. The steps always keep the
        /// same order (Đã chốt đơn, Nhập kho, Đóng gói). The status only decides how far along they
        /// are: 1 completes the first step, 2 the first two, and 3 all three. Any other status
        /// leaves the collection null.
        /// </summary>
        public JalmeBex_ReceiveShipmentViewModel(JalmeBex_T_ReceiveOrder order)
        {
            if (order.IdOrderStatus == 1)
            {
                this.ReceiveShipmentInfoCollection = new ObservableCollection<JalmeBex_ReceiveShipmentDetail>();
                // The order date is split into two strings: day-month-four-digit-year with
                // hyphens, and a 24-hour clock with seconds. A null OrderDate gives null strings
                // through the ?. operator rather than an exception.
                this.ReceiveShipmentInfoCollection.Add(this.CreateReceiveShipmentInfo("Đã chốt đơn", "Nhà giặt đã thu nhận hàng", order.OrderDate?.ToString("dd-MM-yyyy"), order.OrderDate?.ToString("HH:mm:ss"), Syncfusion.XForms.ProgressBar.StepStatus.Completed, 100));
                // At status 1 the second step is InProgress with a progress value of 50, and the
                // third is NotStarted with 0. Both carry empty date and time strings.
                this.ReceiveShipmentInfoCollection.Add(this.CreateReceiveShipmentInfo("Nhập kho", "", "", "", Syncfusion.XForms.ProgressBar.StepStatus.InProgress, 50));
                this.ReceiveShipmentInfoCollection.Add(this.CreateReceiveShipmentInfo("Đóng gói", "", "", "", Syncfusion.XForms.ProgressBar.StepStatus.NotStarted, 0));
            }
            else if (order.IdOrderStatus == 2)
            {
                this.ReceiveShipmentInfoCollection = new ObservableCollection<JalmeBex_ReceiveShipmentDetail>();
                this.ReceiveShipmentInfoCollection.Add(this.CreateReceiveShipmentInfo("Đã chốt đơn", "Nhà giặt đã thu nhận hàng", order.OrderDate?.ToString("dd-MM-yyyy"), order.OrderDate?.ToString("HH:mm:ss"), Syncfusion.XForms.ProgressBar.StepStatus.Completed, 100));
                // At status 2 the second step is Completed and shows InputDate, formatted the same
                // way as the order date. The third step moves to InProgress.
                this.ReceiveShipmentInfoCollection.Add(this.CreateReceiveShipmentInfo("Nhập kho", "", order.InputDate?.ToString("dd-MM-yyyy"), order.InputDate?.ToString("HH:mm:ss"), Syncfusion.XForms.ProgressBar.StepStatus.Completed, 50));
                this.ReceiveShipmentInfoCollection.Add(this.CreateReceiveShipmentInfo("Đóng gói", "", "", "", Syncfusion.XForms.ProgressBar.StepStatus.InProgress, 0));
            }
            else if (order.IdOrderStatus == 3)
            {
                this.ReceiveShipmentInfoCollection = new ObservableCollection<JalmeBex_ReceiveShipmentDetail>();
                this.ReceiveShipmentInfoCollection.Add(this.CreateReceiveShipmentInfo("Đã chốt đơn", "Nhà giặt đã thu nhận hàng", order.OrderDate?.ToString("dd-MM-yyyy"), order.OrderDate?.ToString("HH:mm:ss"), Syncfusion.XForms.ProgressBar.StepStatus.Completed, 100));
                this.ReceiveShipmentInfoCollection.Add(this.CreateReceiveShipmentInfo("Nhập kho", "", order.InputDate?.ToString("dd-MM-yyyy"), order.InputDate?.ToString("HH:mm:ss"), Syncfusion.XForms.ProgressBar.StepStatus.Completed, 50));
                // At status 3 every step is Completed and the third shows PackageDate. The
                // progress values stay 100, 50 and 0, as in the other layouts.
                this.ReceiveShipmentInfoCollection.Add(this.CreateReceiveShipmentInfo("Đóng gói", "", order.PackageDate?.ToString("dd-MM-yyyy"), order.PackageDate?.ToString("HH:mm:ss"), Syncfusion.XForms.ProgressBar.StepStatus.Completed, 0));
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
        public JalmeBex_ReceiveShipmentDetail CreateReceiveShipmentInfo(string title, string description, string date, string time, Syncfusion.XForms.ProgressBar.StepStatus status, int progress)
        {
            // Uses an object initializer and stores every argument as given, with no checks, so
            // empty or null strings reach the view unchanged.
            return new JalmeBex_ReceiveShipmentDetail() { Title = title, Description = description, Date = date, Time = time, Status = status, ProgressValue = progress };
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
