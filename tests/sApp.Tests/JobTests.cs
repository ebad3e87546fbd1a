/*
 * Drives the laundry client end to end through the Run harness. Tests seed backend rows, start the
 * app and sign in, then act through text commands passed to run.Do. Each test checks one of these:
 * the rendered screen text, the page type, view-model state, the phone's notes, or rows read back
 * through run.Send. Rows seeded before Start are present for the first loads. The shared "phone"
 * collection keeps xUnit from running these tests in parallel with one another.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using Newtonsoft.Json;
using sApp.Favorite;
using sApp.Models;
using sApp.ViewModels;
using sApp.Views;
using Xunit;

namespace sApp.Tests
{
    // The sLaundry client's jobs, each from the start of the app on the phone, against the backend.
    [Collection("phone")]
    public class JobTests
    {
        /// <summary>
        /// Starting alone reaches the sign-in page, with a branch already selected in the view
        /// model and shown in the picker.
        /// </summary>
        [Fact]
        public void StartOpensTheSignInPageWithTheBranchChosen()
        {
            using var run = new Run().Start();
            Assert.IsType<sStore_Client_LoginView>(run.Page);
            Assert.Equal("Cơ sở Phú Quốc", run.Vm<sStore_Client_CustomerViewModel>().SelectedShop.Name);
            Assert.Contains("Picker (Cơ sở) = \"Cơ sở Phú Quốc\"", run.Do());
        }

        /// <summary>
        /// Three sign-ins on one run. A wrong password stays on the login page with no status. A
        /// location outside the service area sets the out-of-area status. A location inside reaches
        /// the main view, with the first of the four tabs selected.
        /// </summary>
        [Fact]
        public void SignInLandsOnTheFourTabsOnlyWithTheRightPasswordInTheServiceArea()
        {
            using var run = new Run().Start();
            var login = run.Vm<sStore_Client_CustomerViewModel>();
            run.SignIn(password: "321");
            Assert.IsType<sStore_Client_LoginView>(run.Page);
            Assert.Null(login.LoginStatus);

            // The location comes from this environment variable, so changing it between attempts
            // changes the outcome.
            Environment.SetEnvironmentVariable("SAPP_LOCATION", "10.7769,106.7009");
            run.SignIn();
            Assert.IsType<sStore_Client_LoginView>(run.Page);
            Assert.Equal("Khách hàng ở ngoài khu vực phục vụ", login.LoginStatus);

            Environment.SetEnvironmentVariable("SAPP_LOCATION", "10.2,103.96");
            Assert.Contains("tabs: [Trang chủ] | Đơn hàng | Thông báo | Mở rộng", run.SignIn());
            Assert.IsType<sStore_Client_MainView>(run.Page);
        }

        /// <summary>
        /// The customer receives 50, 40, 30, 20, 10 and 5 of P1 to P6 and gets back 20 of P1 and 10
        /// of P2. The top four products are charted one by one, and P5 plus P6 (10 + 5 = 15) fall
        /// into the last bucket. Stock is received minus returned: 30, 30, 30, 20 and 15.
        /// </summary>
        [Fact]
        public void DashboardSumsTheCustomersStockForTheTopFourProductsAndTheRest()
        {
            using var run = new Run();
            run.Order("Receive", "N1", Run.Today, run.Id, ("P1", 50), ("P2", 40), ("P3", 30));
            run.Order("Receive", "N2", Run.Yesterday, run.Id, ("P4", 20), ("P5", 10), ("P6", 5));
            run.Order("Return", "X1", Run.Today, run.Id, ("P1", 20), ("P2", 10));
            // This order belongs to another customer, so its 100 of P6 must stay out; otherwise
            // the last bucket would read 115.
            run.Order("Receive", "M1", Run.Today, Guid.NewGuid(), ("P6", 100));
            // Builds the expected chart lines for one series, pairing each product label with its
            // value at the screen dump's indentation.
            string Series(string label, params int[] ys) => string.Concat(new[] { "Hàng P1", "Hàng P2", "Hàng P3", "Hàng P4", "Khác" }.Zip(ys, (x, y) => $"\n              -- \"{label}: {x} = {y}\""));
            Assert.Contains("SfChart #Chart" + Series("Giao nhà giặt", 50, 40, 30, 20, 15) + Series("Nhận hàng sạch", 20, 10, 0, 0, 0) + Series("Tồn nhà giặt", 30, 30, 30, 20, 15) + "\n", run.Start().SignIn());
        }

        /// <summary>
        /// The orders tab keeps only today's orders of the signed-in customer, newest first.
        /// </summary>
        [Fact]
        public void OrdersTabListsTodaysOrdersAndOpensEachOnesLines()
        {
            using var run = new Run();
            run.Post("OrderStatus", new { Id = 2, Name = "Đang giao hàng" });
            // Seeded orders get status 2, whose name is posted above, so the return list can show
            // that name.
            run.Status = 2;
            run.Order("Receive", "N1", Run.Today, run.Id, ("P1", 5), ("P2", 3));
            run.Order("Receive", "N2", Run.Today.AddHours(1), run.Id, ("P3", 4));
            // N0 is from yesterday and M1 from another customer, so neither is listed.
            run.Order("Receive", "N0", Run.Yesterday, run.Id, ("P1", 1));
            run.Order("Receive", "M1", Run.Today, Guid.NewGuid(), ("P1", 9));
            run.Order("Return", "X1", Run.Today, run.Id, ("P1", 2));
            run.Order("Return", "X2", Run.Today.AddHours(2), run.Id, ("P2", 1));
            run.Start().SignIn();
            run.Do("tap Đơn hàng");
            var orders = run.Vm<sStore_Client_OrderViewModel>();
            // N2 is an hour later than N1, so it comes first.
            Assert.Equal(new[] { "N2", "N1" }, orders.ReceiveItems.Select(o => o.OrderNo));
            Assert.Equal(new[] { "X2", "X1" }, orders.ReturnItems.Select(o => o.OrderNo));

            // A long press opens the item menu; the detail page lists lines by index.
            var detail = run.Do("hold N1", "tap Xem chi tiết");
            Assert.EndsWith("\"P1 | Hàng P1 | cái | 5\"\n        [1] \"P2 | Hàng P2 | cái | 3\"", Lines(detail));
            // The total is 5 + 3 = 8, shown with two decimals.
            Assert.Contains("Label \"Tổng số lượng: \"\n          Label \"8,00\"", detail);
            // The first step is completed and carries the order time in dd-MM-yyyy HH:mm:ss; the
            // packing step is still in progress.
            Assert.Contains($"StepView Completed \"Đã chốt đơn Nhà giặt đã thu nhận hàng\" \"{Run.Today:dd-MM-yyyy HH:mm:ss}\"\n        StepView Completed \"Nhập kho\"\n        StepView InProgress \"Đóng gói\"\n", detail);
            run.Do("back");
            Assert.EndsWith("\"P3 | Hàng P3 | cái | 4\"", Lines(run.Do("hold N2", "tap Xem chi tiết")));
            run.Do("back", "tap Nhận hàng sạch");
            Assert.Contains("Label \"Trạng thái\"\n                                        Label \"Đang giao hàng\"", run.Do());
            Assert.EndsWith("\"P1 | Hàng P1 | cái | 2\"", Lines(run.Do("hold X1", "tap Xem chi tiết")));
            run.Do("back");
            Assert.EndsWith("[0] \"P2 | Hàng P2 | cái | 1\"", Lines(run.Do("hold X2", "tap Xem chi tiết")));
            Assert.Contains("Label \"Tổng số lượng: \"\n          Label \"1\"", run.Do());
        }

        // The detail page's lines, up to the order's status.
        static string Lines(string screen) => screen.Substring(0, screen.IndexOf("\n      Label \"Trạng thái đơn hàng\""));

        /// <summary>
        /// The messages tab lists the message kept in secure storage, not one from the backend.
        /// </summary>
        [Fact]
        public void MessagesTabListsTheMessageKeptOnThePhone()
        {
            using var run = new Run();
            var message = new sStore_T_Message { Id = Guid.NewGuid(), MessageContent = "Đơn N1 đã giặt xong", MessageTime = "08:30" };
            // CurMessage holds the message serialized to a string, and that string is serialized
            // again inside the storage file.
            File.WriteAllText(Path.Combine(run.Dir, "securestorage.json"), JsonConvert.SerializeObject(new { CurMessage = JsonConvert.SerializeObject(message) }));
            run.Start().SignIn();
            var screen = run.Do("tap Thông báo");
            Assert.Equal(new[] { message.Id }, run.Vm<sStore_Client_MessageViewModel>().Items.Select(m => m.Id));
            Assert.Contains("Label \"Đơn N1 đã giặt xong\"", screen);
        }

        /// <summary>
        /// Account edits change name, phone and email. The stored user name and password stay as
        /// seeded.
        /// </summary>
        [Fact]
        public void AccountEditsAreSavedToTheBackend()
        {
            using var run = new Run().Start();
            run.SignIn();
            run.Do("tap Mở rộng", "tap \uF3EA", "type Khách 1 Khách Một", "type 0901234567 0909999999", "type Email lan@giat.vn", "type Địa chỉ 1 Lê Lợi", "tap Ghi nhận");
            Assert.IsType<sStore_Client_MainView>(run.Page);
            var saved = run.Send(HttpMethod.Get, "Customer/" + run.Id);
            Assert.Equal(("Khách Một", "0909999999", "lan@giat.vn", "khach1", "123"), ((string)saved["Name"], (string)saved["Phone"], (string)saved["Email"], (string)saved["UserName"], (string)saved["Password"]));

            // A save the backend refuses is told to the user, and the page stays open.
            run.Send(HttpMethod.Delete, "Customer/" + run.Id);
            // After the backend row is deleted, the same save raises the error alert.
            Assert.Contains("ALERT \"Lỗi\" \"Không lưu được dữ liệu.\"", run.Do("tap \uF3EA", "tap Ghi nhận"));
            Assert.IsNotType<sStore_Client_MainView>(run.Page);
        }

        /// <summary>
        /// Order management lists the customer's orders of any date, since N1 is from yesterday,
        /// and still excludes other customers' orders.
        /// </summary>
        [Fact]
        public void OrderManagementOpensEachListsDetail()
        {
            using var run = new Run();
            run.Order("Receive", "N1", Run.Yesterday, run.Id, ("P1", 5));
            run.Order("Receive", "M1", Run.Today, Guid.NewGuid(), ("P1", 9));
            run.Order("Return", "X1", Run.Today, run.Id, ("P2", 2));
            run.Start().SignIn();
            run.Do("tap Mở rộng", "tap Quản lý đơn hàng", "tap Quản lý đơn giao hàng bẩn");
            Assert.Equal(new[] { "N1" }, run.Vm<sStore_Client_ReceiveOrderViewModel>().Items.Select(o => o.OrderNo));
            Assert.EndsWith("[0] \"P1 | Hàng P1 | cái | 5\"", Lines(run.Do("hold N1", "tap Xem chi tiết")));
            run.Do("back", "back", "tap Quản lý đơn nhận hàng sạch");
            Assert.Equal(new[] { "X1" }, run.Vm<sStore_Client_ReturnOrderViewModel>().Items.Select(o => o.OrderNo));
            // In the return list, a plain tap opens the menu, unlike the long press used in the
            // receive list.
            Assert.EndsWith("[0] \"P2 | Hàng P2 | cái | 2\"", Lines(run.Do("tap X1", "tap Xem chi tiết")));
        }

        /// <summary>
        /// Scanning X1 opens its confirm page. Confirming shows a toast, goes back to the main view
        /// and finishes that order on the backend.
        /// </summary>
        [Fact]
        public void DeliveryConfirmMarksTheScannedOrderDelivered()
        {
            using var run = new Run();
            var order = run.Order("Return", "X1", Run.Today, run.Id, ("P1", 2));
            var other = run.Order("Return", "X2", Run.Today, run.Id, ("P2", 1));
            run.Start().SignIn();
            run.Do("tap Mở rộng", "tap Xác nhận giao hàng");
            var screen = run.Do("scan X1");
            Assert.IsType<sStore_Client_ReturnOrderConfirm>(run.Page);
            Assert.Contains("Label \"X1\"", screen);
            Assert.Contains("Label \"Khách 1\"", screen);
            run.Do("tap Ghi nhận");
            Assert.Equal(new[] { "TOAST: Đã giao hàng" }, run.Phone.Notes);
            Assert.IsType<sStore_Client_MainView>(run.Page);
            Assert.True((bool)run.Send(HttpMethod.Get, "ReturnOrder/" + order["Id"])["IsFinished"]);
            // X2 is unchanged, so only the scanned order is marked delivered.
            Assert.False((bool)run.Send(HttpMethod.Get, "ReturnOrder/" + other["Id"])["IsFinished"]);
        }

        // An order edited from its list is saved under its own number and date.
        [Fact]
        public void AnEditedOrderKeepsItsNumberAndDate()
        {
            using var run = new Run();
            var order = run.Order("Receive", "N1", Run.Yesterday, run.Id, ("P1", 5));
            run.Start().SignIn();
            run.Do("tap Mở rộng", "tap Quản lý đơn hàng", "tap Quản lý đơn giao hàng bẩn", "hold N1");
            var vm = run.Vm<sStore_Client_ReceiveOrderViewModel>();
            // The edit commands run with an empty user as the current user.
            sStoreAppUserInfo.CurUser = new sStore_T_User();
            // The commands run in the edit flow's order: enter edit, load the edit data, then open
            // the action menu whose save entry is tapped.
            run.Execute(() => vm.EditCommand);
            run.Execute(() => vm.LoadEditDataCommand);
            run.Execute(() => vm.ChooseEditActionCommand);
            run.Do("tap Ghi nhận đơn hàng");
            Assert.Contains("TOAST: Ghi nhận đơn hàng thành công", run.Phone.Notes);
            var saved = run.Send(HttpMethod.Get, "ReceiveOrder/" + order["Id"]);
            // The saved date is compared with yesterday's order time, in the same format the
            // detail page shows.
            Assert.Equal(("N1", Run.Yesterday.ToString("dd-MM-yyyy HH:mm:ss")), ((string)saved["OrderNo"], (string)saved["OrderDateEx"]));
        }
    }
}
