using System;
using System.Linq;
using sApp.Models;
using sApp.ViewModels;
using sApp.Views;
using Xunit;

namespace sApp.Tests
{
    // The rules the client's jobs rest on.
    [Collection("phone")]
    public class RuleTests
    {
        // 0.8984 degrees of latitude north of the branch are 99.9 km, 0.8995 are 100.02 km.
        [Fact]
        public void SignInIsRefusedFromOneHundredKilometresFromTheBranchOn()
        {
            using var run = new Run().Start();
            Environment.SetEnvironmentVariable("SAPP_LOCATION", "11.0995,103.96");
            run.SignIn();
            Assert.IsType<sStore_Client_LoginView>(run.Page);
            Assert.Equal("Khách hàng ở ngoài khu vực phục vụ", run.Vm<sStore_Client_CustomerViewModel>().LoginStatus);
            Environment.SetEnvironmentVariable("SAPP_LOCATION", "11.0984,103.96");
            run.SignIn();
            Assert.IsType<sStore_Client_MainView>(run.Page);
        }

        // Products rank by the quantity received, not by what is in stock; with four products or fewer the
        // "Khác" row still closes the list, empty.
        [Fact]
        public void DashboardRanksByQuantityReceivedAndEndsWithAnEmptyRestRow()
        {
            using var run = new Run();
            run.Order("Receive", "N1", Run.Today, run.Id, ("P1", 10), ("P2", 50));
            run.Order("Return", "X1", Run.Today, run.Id, ("P2", 45));
            run.Start().SignIn();
            var rows = run.Vm<sStore_Client_DashboardViewModel>().InStockItems.Select(r => $"{r.Code} {r.QuantityIn} {r.QuantityOut} {r.Quantity}");
            Assert.Equal(new[] { "P2 50 45 5", "P1 10 0 10", "Khác 0 0 0" }, rows);
        }

        // The app's sign-in lookup (no device id stored) finds a customer by user name or phone, with the
        // password exactly as stored.
        [Fact]
        public void SignInLookupMatchesUserNameOrPhoneWithTheExactPassword()
        {
            using var run = new Run();
            run.Post("Customer", new { Id = Guid.Empty, UserName = "khach2", Password = "abc", Name = "Khách 2", Phone = "0907654321" });
            run.Start();
            string Find(string name, string password) => run.Phone.OnMainThread(() => run.Vm<sStore_Client_CustomerViewModel>().DataStore.GetItemAsync(null, name, password)).Result?.Name;
            Assert.Equal(new[] { "Khách 1", "Khách 1", "Khách 2", null, null, null },
                new[] { Find("khach1", "123"), Find("0901234567", "123"), Find("0907654321", "abc"), Find("khach1", "abc"), Find("khach2", "ABC"), Find("khach3", "123") });
        }
    }
}
