using System;
using sApp.ViewModels;
using Xunit;

namespace sApp.Tests
{
    // The rules the client's jobs rest on.
    [Collection("phone")]
    public class RuleTests
    {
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
