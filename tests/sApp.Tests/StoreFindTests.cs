using System;
using System.Linq;
using sApp.Azures;
using sApp.Models;
using Xunit;

namespace sApp.Tests
{
    // The message, board and user stores' getters, called directly against the backend stand-in.
    [Collection("phone")]
    public class StoreFindTests
    {
        // The sShop message store reads a message by its text key from the message route, not the sale-user list.
        [Fact]
        public void ShopMessageIsReadByItsKey()
        {
            using var run = new Run();
            var id = (string)run.Post("Message", new { Id = Guid.Empty, MessageContent = "Hết hàng" })["Id"];
            run.Start();
            Assert.Equal("Hết hàng", run.Phone.OnMainThread(() => new sShop_MessageDataStore().GetItemAsync(id)).Result.MessageContent);
        }
    }
}
