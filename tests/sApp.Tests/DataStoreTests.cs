using System;
using System.Linq;
using System.Net.Http;
using sApp.Azures;
using sApp.Models;
using Xunit;

namespace sApp.Tests
{
    // The data stores' routes, called directly against the backend stand-in.
    [Collection("phone")]
    public class DataStoreTests
    {
        // A message added through the school message store is stored as a message.
        [Fact]
        public void AddedMessageIsStoredAsAMessage()
        {
            using var run = new Run();
            run.Start();
            run.Phone.OnMainThread(() => new sTime_MessageDataStore().AddItemAsync(new sTime_T_Message { MessageContent = "Họp phụ huynh", MessageType = "Thông báo" })).Wait();
            Assert.Equal(new[] { "Họp phụ huynh" }, run.Send(HttpMethod.Get, "Message").Select(m => (string)m["MessageContent"]));
        }

        // A stored message is updated, read back (by id and by its text key) and deleted at the message route.
        [Fact]
        public void MessageIsUpdatedReadAndDeletedAsAMessage()
        {
            using var run = new Run();
            var id = (Guid)run.Post("Message", new { Id = Guid.Empty, MessageContent = "Họp phụ huynh" })["Id"];
            run.Start();
            var store = run.Phone.OnMainThread(() => new sTime_MessageDataStore());
            Assert.True(run.Phone.OnMainThread(() => store.UpdateItemAsync(new sTime_T_Message { Id = id, MessageContent = "Nghỉ học" })).Result);
            Assert.Equal("Nghỉ học", run.Phone.OnMainThread(() => store.GetItemAsync(id)).Result.MessageContent);
            Assert.Equal("Nghỉ học", run.Phone.OnMainThread(() => store.GetItemAsync(id.ToString())).Result.MessageContent);
            Assert.True(run.Phone.OnMainThread(() => store.DeleteItemAsync(id)).Result);
            Assert.Empty(run.Send(HttpMethod.Get, "Message"));
        }

        // A list query given its route as an array asks for that route: the lines of one order, not every line.
        [Fact]
        public void ArrayListQueryReadsTheArraysRoute()
        {
            using var run = new Run();
            var first = run.Order("Return", "PT01", Run.Today, run.Id, ("SP01", 2));
            run.Order("Return", "PT02", Run.Today, run.Id, ("SP02", 5));
            run.Start();
            var lines = run.Phone.OnMainThread(() => new sStore_ReturnOrderDetailExDataStore().GetItemsAsync(new[] { (string)first["Id"], "order" })).Result;
            Assert.Equal(new double?[] { 2 }, lines.Select(l => l.Quantity));
        }

        // The shop message store reads a message by its text key, and the school and shop lists (with the default empty
        // filter or with none) list the messages, all from the message route, not the sale users.
        [Fact]
        public void ShopAndSchoolMessagesAreReadAsMessages()
        {
            using var run = new Run();
            var id = (string)run.Post("Message", new { Id = Guid.Empty, MessageContent = "Họp phụ huynh" })["Id"];
            run.Post("User", new { Id = Guid.Empty, UserName = "nv1" });
            run.Start();
            var time = run.Phone.OnMainThread(() => new sTime_MessageDataStore());
            var shop = run.Phone.OnMainThread(() => new sShop_MessageDataStore());
            Assert.Equal("Họp phụ huynh", run.Phone.OnMainThread(() => shop.GetItemAsync(id)).Result.MessageContent);
            Assert.Equal(new[] { "Họp phụ huynh" }, run.Phone.OnMainThread(() => time.GetItemsAsync("")).Result.Select(m => m.MessageContent));
            Assert.Equal(new[] { "Họp phụ huynh" }, run.Phone.OnMainThread(() => shop.GetItemsAsync("")).Result.Select(m => m.MessageContent));
            Assert.Equal(new[] { "Họp phụ huynh" }, run.Phone.OnMainThread(() => time.GetItemsAsync()).Result.Select(m => m.MessageContent));
            Assert.Equal(new[] { "Họp phụ huynh" }, run.Phone.OnMainThread(() => shop.GetItemsAsync()).Result.Select(m => m.MessageContent));
        }
    }
}
