using System;
using System.Net.Http;
using sApp.Azures;
using sApp.Models;
using Xunit;

namespace sApp.Tests
{
    // The school message store's update, read and delete, called directly against the backend stand-in.
    [Collection("phone")]
    public class MessageStoreTests
    {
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
    }
}
