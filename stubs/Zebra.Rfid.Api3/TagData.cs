// Stands in for the Zebra RFID SDK's event data: a tag the reader saw, and a reader status
// event. The reader that raises them comes with the reader's stand-in.
namespace Com.Zebra.Rfid.Api3
{
    public class TagData
    {
        public string TagID { get; set; }

        public int TagSeenCount { get; set; }
    }

    public enum STATUS_EVENT_TYPE
    {
        InventoryStartEvent,
        InventoryStopEvent
    }
}

namespace Com.Zebra.Rfid.Api3.Events
{
    public class StatusEventData
    {
        public STATUS_EVENT_TYPE StatusEventType { get; set; }
    }
}

namespace ZebraRfidSdk
{
    // The same tag as the other binding of the SDK names it.
    public class TagData
    {
        public string Id { get; set; }

        public int SeenCount { get; set; }
    }
}
