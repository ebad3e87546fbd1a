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

        // The sTime and sShop message lists, with the default empty filter or without one, list the messages, not the sale users.
        [Fact]
        public void MessageListsListTheMessages()
        {
            using var run = new Run();
            run.Post("Message", new { Id = Guid.Empty, MessageContent = "Họp phụ huynh" });
            run.Post("User", new { Id = Guid.Empty, UserName = "nv1" });
            run.Start();
            var time = run.Phone.OnMainThread(() => new sTime_MessageDataStore());
            var shop = run.Phone.OnMainThread(() => new sShop_MessageDataStore());
            Assert.Equal(new[] { "Họp phụ huynh" }, run.Phone.OnMainThread(() => time.GetItemsAsync("")).Result.Select(m => m.MessageContent));
            Assert.Equal(new[] { "Họp phụ huynh" }, run.Phone.OnMainThread(() => shop.GetItemsAsync("")).Result.Select(m => m.MessageContent));
            Assert.Equal(new[] { "Họp phụ huynh" }, run.Phone.OnMainThread(() => time.GetItemsAsync()).Result.Select(m => m.MessageContent));
            Assert.Equal(new[] { "Họp phụ huynh" }, run.Phone.OnMainThread(() => shop.GetItemsAsync()).Result.Select(m => m.MessageContent));
        }

        // The sHome message, board and user stores read one row by the route given as an array.
        [Fact]
        public void HomeItemIsReadByTheArraysRoute()
        {
            using var run = new Run();
            var message = (string)run.Post("Message", new { Id = Guid.Empty, MessageContent = "Mở cửa" })["Id"];
            var board = (string)run.Post("IOTBoard", new { Id = Guid.Empty, BoardCode = "B01" })["Id"];
            var user = (string)run.Post("User", new { Id = Guid.Empty, Name = "chu1" })["Id"];
            run.Start();
            Assert.Equal("Mở cửa", run.Phone.OnMainThread(() => new sHome_MessageDataStore().GetItemAsync(new[] { message })).Result.MessageContent);
            Assert.Equal("B01", run.Phone.OnMainThread(() => new sHome_T_IOTBoardDataStore().GetItemAsync(new[] { board })).Result.BoardCode);
            Assert.Equal("chu1", run.Phone.OnMainThread(() => new sHome_T_UserDataStore().GetItemAsync(new[] { user })).Result.Name);
        }
    }
}
