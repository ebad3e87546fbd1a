/*
 * Wraps one RFID SDK TagData read together with its ID and a seen count. The constructor fills all
 * three from the read, and the plain properties raise no change events afterwards.
 */
using ZebraRfidSdk;

namespace sApp.Model
{
    public class TagSeenCount
    {
        string tagID;
        int seenCount;
        TagData tagData;


        public TagSeenCount(TagData tagData)
        {
            TagData = tagData;
            TagID = tagData?.Id;
            // A null read or a count of 0 becomes 1, so every tag listed here counts as seen at
            // least once. A read reporting 5 keeps 5.
            SeenCount = (tagData == null || tagData.SeenCount == 0) ? 1 : tagData.SeenCount;
        }
        public TagData TagData
        {
            get
            {
                return tagData;
            }

            set
            {
                tagData = value;
            }
        }

        public string TagID
        {
            get
            {
                return tagID;
            }

            set
            {
                tagID = value;
            }
        }

        public int SeenCount
        {
            get
            {
                return seenCount;
            }

            set
            {
                seenCount = value;
            }
        }
    }
}
