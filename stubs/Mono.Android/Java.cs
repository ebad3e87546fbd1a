// Stands in for the Java.Util, Java.IO and Java.Lang bindings of Mono.Android: UUID, the OutputStream
// type (only named) and Thread.Sleep.
using System;

namespace Java.Util
{
    public class UUID
    {
        readonly Guid value;

        UUID(Guid value) => this.value = value;

        public static UUID FromString(string name) => new UUID(Guid.Parse(name));

        public override bool Equals(object obj) => obj is UUID other && other.value == value;
        public override int GetHashCode() => value.GetHashCode();
        public override string ToString() => value.ToString();
    }
}

namespace Java.IO
{
    public abstract class OutputStream
    {
    }
}

namespace Java.Lang
{
    public class Thread
    {
        public static void Sleep(long millis) => System.Threading.Thread.Sleep(TimeSpan.FromMilliseconds(millis));
    }
}
