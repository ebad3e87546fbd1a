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
    }
}
