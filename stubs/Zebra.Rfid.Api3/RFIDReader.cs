// Stands in for the Zebra RFID SDK's handheld reader. The tags in its field are listed by the
// setting SAPP_RFID_TAGS (comma separated); an inventory reports them until it is stopped.
using System;
using System.Linq;
using Com.Zebra.Rfid.Api3.Events;

namespace Com.Zebra.Rfid.Api3
{
    public class RFIDReader
    {
        public event Action<TagData[]> TagRead;

        public event Action<StatusEventData> Status;

        public void PerformInventory()
        {
            Status?.Invoke(new StatusEventData { StatusEventType = STATUS_EVENT_TYPE.InventoryStartEvent });
            var tags = (Environment.GetEnvironmentVariable("SAPP_RFID_TAGS") ?? "").Split(',')
                .Select(t => t.Trim()).Where(t => t.Length > 0)
                .Select(t => new TagData { TagID = t, TagSeenCount = 1 }).ToArray();
            if (tags.Length > 0)
                TagRead?.Invoke(tags);
        }

        public void StopInventory()
        {
            Status?.Invoke(new StatusEventData { StatusEventType = STATUS_EVENT_TYPE.InventoryStopEvent });
        }
    }
}
