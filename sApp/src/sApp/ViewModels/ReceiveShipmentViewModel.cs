/*
 * Builds a three-step order timeline for display, one ReceiveShipmentDetail per step, from a
 * receive order's status code and its recorded dates. The constructor that takes an order picks
 * each step's state from IdOrderStatus and fills every entry through CreateReceiveShipmentInfo.
 * The collection is created only in that constructor.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using sApp.Models;
using Syncfusion.XForms.ProgressBar;
using Syncfusion.XForms.TabView;


namespace sApp.ViewModels
{
    public class ReceiveShipmentViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;


        /// <summary>
        /// Stays null after the parameterless constructor, and also when IdOrderStatus is anything
        /// other than 1, 2 or 3, so any view bound to it must handle a null source.
        /// </summary>
        public ObservableCollection<ReceiveShipmentDetail> ReceiveShipmentInfoCollection { get; set; }


        public ReceiveShipmentViewModel()
        {
        }

        /// <summary>
        /// Every handled status adds the same three steps in the same order. Each higher status
        /// marks one more step Completed and moves InProgress to the next step. For example, status
        /// 2 gives Completed, Completed, InProgress.
        /// </summary>
        public ReceiveShipmentViewModel(sStore_T_ReceiveOrder order)
        {
            if (order.IdOrderStatus == 1)
            {
                ReceiveShipmentInfoCollection = new ObservableCollection<ReceiveShipmentDetail>();
                // OrderDate is nullable, and with ?. a missing date yields null date and time
                // strings instead of throwing. Dates are formatted day-month-year and times in
                // 24-hour form.
                ReceiveShipmentInfoCollection.Add(CreateReceiveShipmentInfo("Đã chốt đơn", "Nhà giặt đã thu nhận hàng", order.OrderDate?.ToString("dd-MM-yyyy"), order.OrderDate?.ToString("HH:mm:ss"), StepStatus.Completed, 100));
                ReceiveShipmentInfoCollection.Add(CreateReceiveShipmentInfo("Nhập kho", "", "", "", StepStatus.InProgress, 50));
                ReceiveShipmentInfoCollection.Add(CreateReceiveShipmentInfo("Đóng gói", "", "", "", StepStatus.NotStarted, 0));
            }
            else if (order.IdOrderStatus == 2)
            {
                ReceiveShipmentInfoCollection = new ObservableCollection<ReceiveShipmentDetail>();
                ReceiveShipmentInfoCollection.Add(CreateReceiveShipmentInfo("Đã chốt đơn", "Nhà giặt đã thu nhận hàng", order.OrderDate?.ToString("dd-MM-yyyy"), order.OrderDate?.ToString("HH:mm:ss"), StepStatus.Completed, 100));
                ReceiveShipmentInfoCollection.Add(CreateReceiveShipmentInfo("Nhập kho", "", order.InputDate?.ToString("dd-MM-yyyy"), order.InputDate?.ToString("HH:mm:ss"), StepStatus.Completed, 50));
                ReceiveShipmentInfoCollection.Add(CreateReceiveShipmentInfo("Đóng gói", "", "", "", StepStatus.InProgress, 0));
            }
            else if (order.IdOrderStatus == 3)
            {
                ReceiveShipmentInfoCollection = new ObservableCollection<ReceiveShipmentDetail>();
                ReceiveShipmentInfoCollection.Add(CreateReceiveShipmentInfo("Đã chốt đơn", "Nhà giặt đã thu nhận hàng", order.OrderDate?.ToString("dd-MM-yyyy"), order.OrderDate?.ToString("HH:mm:ss"), StepStatus.Completed, 100));
                ReceiveShipmentInfoCollection.Add(CreateReceiveShipmentInfo("Nhập kho", "", order.InputDate?.ToString("dd-MM-yyyy"), order.InputDate?.ToString("HH:mm:ss"), StepStatus.Completed, 50));
                // Status 3 has no InProgress step: every step is Completed, and the packaging date
                // is shown.
                ReceiveShipmentInfoCollection.Add(CreateReceiveShipmentInfo("Đóng gói", "", order.PackageDate?.ToString("dd-MM-yyyy"), order.PackageDate?.ToString("HH:mm:ss"), StepStatus.Completed, 0));
            }
        }

        /// <summary>
        /// Copies its arguments unchanged into a new detail without any checks, so the progress
        /// value is used exactly as given.
        /// </summary>
        public ReceiveShipmentDetail CreateReceiveShipmentInfo(string title, string description, string date, string time, StepStatus status, int progress)
        {
            return new ReceiveShipmentDetail
            {
                Title = title,
                Description = description,
                Date = date,
                Time = time,
                Status = status,
                ProgressValue = progress,
            };
        }
    }
}
