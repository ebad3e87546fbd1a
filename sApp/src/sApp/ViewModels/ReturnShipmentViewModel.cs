/*
 * Builds the three-step delivery timeline shown for a return order. The order-taking constructor
 * picks one fixed set of steps from the order's IdOrderStatus. It fills each step through
 * CreateReturnShipmentInfo, taking the date and time text from OrderDate. The parameterless
 * constructor, and any status other than 1, 2 or 3, leave ReturnShipmentInfoCollection null, so
 * bindings must cope with having no steps.
 */
using sApp.Models;
using System.ComponentModel;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using Syncfusion.XForms.ProgressBar;

namespace sApp.ViewModels
{
    public class ReturnShipmentViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Holds the steps in display order. It is assigned once by the constructor rather than
        /// updated, and stays null unless a status from 1 to 3 was handled.
        /// </summary>
        public ObservableCollection<ReturnShipmentDetail> ReturnShipmentInfoCollection { get; set; }

        public ReturnShipmentViewModel()
        {
            
        }

        /// <summary>
        /// Each higher status marks one more step done. Status 1 completes step one and puts step
        /// two in progress. Status 2 completes two steps and puts the third in progress. Status 3
        /// completes all three. Date and time go through ?., so a null OrderDate yields null
        /// strings for those steps.
        /// </summary>
        public ReturnShipmentViewModel(sStore_T_ReturnOrder order)
        {
            if (order.IdOrderStatus == 1)
            {
                this.ReturnShipmentInfoCollection = new ObservableCollection<ReturnShipmentDetail>();
                this.ReturnShipmentInfoCollection.Add(this.CreateReturnShipmentInfo("Đã chốt đơn", "Chuẩn bị giao hàng", order.OrderDate?.ToString("dd-MM-yyyy"), order.OrderDate?.ToString("HH:mm:ss"), StepStatus.Completed, 100));
                this.ReturnShipmentInfoCollection.Add(this.CreateReturnShipmentInfo("Đang giao hàng", "", "", "", StepStatus.InProgress, 0));
                this.ReturnShipmentInfoCollection.Add(this.CreateReturnShipmentInfo("Đã giao hàng", "", "", "", StepStatus.NotStarted, 0));
            }
            else if (order.IdOrderStatus == 2)
            {
                this.ReturnShipmentInfoCollection = new ObservableCollection<ReturnShipmentDetail>();
                this.ReturnShipmentInfoCollection.Add(this.CreateReturnShipmentInfo("Đã chốt đơn", "Chuẩn bị giao hàng", order.OrderDate?.ToString("dd-MM-yyyy"), order.OrderDate?.ToString("HH:mm:ss"), StepStatus.Completed, 100));
                this.ReturnShipmentInfoCollection.Add(this.CreateReturnShipmentInfo("Đang giao hàng", "", order.OrderDate?.ToString("dd-MM-yyyy"), order.OrderDate?.ToString("HH:mm:ss"), StepStatus.Completed, 50));
                this.ReturnShipmentInfoCollection.Add(this.CreateReturnShipmentInfo("Đã giao hàng", "", "", "", StepStatus.InProgress, 0));
            } else if (order.IdOrderStatus == 3)
            {
                this.ReturnShipmentInfoCollection = new ObservableCollection<ReturnShipmentDetail>();
                this.ReturnShipmentInfoCollection.Add(this.CreateReturnShipmentInfo("Đã chốt đơn", "Nhà giặt đã thu nhận hàng", order.OrderDate?.ToString("dd-MM-yyyy"), order.OrderDate?.ToString("HH:mm:ss"), StepStatus.Completed, 100));
                this.ReturnShipmentInfoCollection.Add(this.CreateReturnShipmentInfo("Đang giao hàng", "", order.OrderDate?.ToString("dd-MM-yyyy"), order.OrderDate?.ToString("HH:mm:ss"), StepStatus.Completed, 50));
                this.ReturnShipmentInfoCollection.Add(this.CreateReturnShipmentInfo("Đã giao hàng", "", order.OrderDate?.ToString("dd-MM-yyyy"), order.OrderDate?.ToString("HH:mm:ss"), StepStatus.Completed, 0));
            }
        }

        /// <summary>
        /// Copies its arguments straight into a new ReturnShipmentDetail with no checks. The
        /// progress value is passed through unchanged, for example 50 for the second step under
        /// status 2.
        /// </summary>
        public ReturnShipmentDetail CreateReturnShipmentInfo(string title, string description, string date, string time, StepStatus status, int progress)
        {
            return new ReturnShipmentDetail() { Title = title, Description = description, Date = date, Time = time, Status = status, ProgressValue = progress};
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
