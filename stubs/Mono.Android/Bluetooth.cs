// Stands in for Android.Bluetooth (Mono.Android): the phone's Bluetooth adapter, its paired devices
// (setting SAPP_BT_DEVICES, "name=address;name=address") and RFCOMM sockets to them. Every paired
// device is a printer: what its socket is sent is appended to the file named by SAPP_BT_PRINT_FILE.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Java.Util;

namespace Android.Bluetooth
{
    public class BluetoothAdapter : IDisposable
    {
        /// <summary>
        /// Gives a new adapter on each call and is never null; Android's getDefaultAdapter gives
        /// one shared adapter, and null on a device without Bluetooth.
        /// </summary>
        public static BluetoothAdapter DefaultAdapter => new BluetoothAdapter();

        /// <summary>
        /// Always true here; on Android it follows whether the radio is switched on.
        /// </summary>
        public bool IsEnabled => true;

        public ICollection<BluetoothDevice> BondedDevices =>
            (Environment.GetEnvironmentVariable("SAPP_BT_DEVICES") ?? "P80C=00:11:22:33:44:55")
                .Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(pair => pair.Split(new[] { '=' }, 2))
                .Select(p => new BluetoothDevice(p[0].Trim(), p.Length > 1 ? p[1].Trim() : ""))
                .ToList();

        // Releases this handle only; the radio and its pairings stay.
        public void Dispose()
        {
        }
    }

    public class BluetoothDevice
    {
        internal BluetoothDevice(string name, string address)
        {
            Name = name;
            Address = address;
        }

        public string Name { get; }
        public string Address { get; }

        public BluetoothSocket CreateRfcommSocketToServiceRecord(UUID uuid) => new BluetoothSocket(uuid);
    }

    public class BluetoothSocket : IDisposable
    {
        // The Serial Port Profile, the one service a printer offers.
        static readonly UUID SerialPort = UUID.FromString("00001101-0000-1000-8000-00805f9b34fb");
        readonly UUID uuid;
        FileStream link;

        internal BluetoothSocket(UUID uuid)
        {
            this.uuid = uuid;
            OutputStream = new SocketStream(this);
        }

        public bool IsConnected => link != null;

        public Stream OutputStream { get; }

        public void Connect()
        {
            // Only the Serial Port Profile answers here; a real device may offer other services
            // that a socket can connect to.
            if (!SerialPort.Equals(uuid))
            {
                throw new IOException("Service discovery failed: " + uuid);
            }
            if (link == null)
            {
                string file = Environment.GetEnvironmentVariable("SAPP_BT_PRINT_FILE");
                link = new FileStream(string.IsNullOrEmpty(file) ? Path.Combine(Path.GetTempPath(), "sapp-bt-print.bin") : file,
                    FileMode.Append, FileAccess.Write, FileShare.ReadWrite);
            }
        }

        public void Close()
        {
            link?.Dispose();
            link = null;
        }

        public void Dispose() => Close();

        class SocketStream : Stream
        {
            readonly BluetoothSocket socket;

            public SocketStream(BluetoothSocket socket) => this.socket = socket;

            public override void Write(byte[] buffer, int offset, int count)
            {
                FileStream link = socket.link ?? throw new IOException("socket not connected");
                link.Write(buffer, offset, count);
                link.Flush();
            }

            public override bool CanRead => false;
            public override bool CanSeek => false;
            public override bool CanWrite => true;
            public override long Length => throw new NotSupportedException();
            public override long Position { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
            public override void Flush() => socket.link?.Flush();
            public override int Read(byte[] buffer, int offset, int count) => throw new NotSupportedException();
            public override long Seek(long offset, SeekOrigin origin) => throw new NotSupportedException();
            public override void SetLength(long value) => throw new NotSupportedException();
        }
    }
}
