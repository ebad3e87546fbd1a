/*
 * Talks to paired Bluetooth devices for printing and reports on the adapter's state. Connect opens
 * a socket by MAC address and keeps it in _socket, which Close, SendDataByte and
 * PrintLargeTextInChunks then use, so Connect must run first. SendDataString instead opens its own
 * short-lived socket by device name. The adapter is read once when the object is built and is null
 * on phones without Bluetooth.
 */
using Android.Bluetooth;
using Android.Content;
using Java.IO;
using Java.Util;
using sApp.DependencyServices;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Xamarin.Essentials;
using OutputStream = Java.IO.OutputStream;
using Thread = System.Threading.Thread;

[assembly: Xamarin.Forms.Dependency(typeof(sApp.Droid.DependencyServices.PrinterService))]
namespace sApp.Droid.DependencyServices
{
    public class PrinterService : IMobilePrinter
    {

        readonly BluetoothAdapter _mBluetoothAdapter = BluetoothAdapter.DefaultAdapter;
        BluetoothSocket _socket;
        private static string UU_ID = "00001101-0000-1000-8000-00805f9b34fb";
        public void Close()
        {
            _socket.Close();
        }
        /// <summary>
        /// Errors are swallowed, so afterwards _socket may be null, or a socket that did not
        /// connect, when the address is not bonded or the connection fails.
        /// </summary>
        public void Connect(string macAddress)
        {
            BluetoothDevice device = _mBluetoothAdapter?.BondedDevices?.Where(bd => bd?.Address == macAddress).FirstOrDefault();
            try
            {
                _socket = device?.CreateRfcommSocketToServiceRecord(UUID.FromString(UU_ID));
                _socket?.Connect();
            }
            catch
            {
            }

        }
        /// <summary>
        /// Maps each UTF-16 char to exactly one byte, keeping 0x00 to 0x7F and turning everything
        /// else into '?'. For example, "café" becomes 4 bytes, with '?' as the last.
        /// </summary>
        public byte[] StringToAscii(string inputString)
        {
            byte[] bytes = new byte[inputString.Length];
            for (int i = 0; i < inputString.Length; i++)
            {
                char c = inputString[i];
                if (c <= 0x7F)
                {
                    bytes[i] = (byte)c;
                }
                else
                {
                    bytes[i] = (byte)'?'; // Replace non-ASCII characters with '?'
                }
            }
            return bytes;
        }
        public void SendDataString(string text, string deviceName)
        {
            BluetoothAdapter adapter = BluetoothAdapter.DefaultAdapter;
            {
                BluetoothDevice device = adapter?.BondedDevices?.Where(bd => bd?.Name == deviceName).FirstOrDefault();
                try
                {
                    using (BluetoothSocket socket = device?.CreateRfcommSocketToServiceRecord(Java.Util.UUID.FromString(UU_ID)))
                    {
                        socket?.Connect();
                        // Unlike StringToAscii, this uses UTF-8, so a non-ASCII character takes
                        // more than one byte.
                        byte[] bytes = Encoding.UTF8.GetBytes(text);
                        socket.OutputStream.Write(bytes, 0, bytes.Length);
                        // The pause keeps the socket open for 2 seconds before the using block
                        // disposes of it.
                        Java.Lang.Thread.Sleep(2000);
                    }
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
        }
        /// <summary>
        /// deviceName is not used. The data goes to the socket stored by Connect, which is
        /// reconnected first if it has dropped, and the thread then blocks for 2 seconds.
        /// </summary>
        public void SendDataByte(byte[] data, string deviceName)
        {
            if (!_socket.IsConnected)
            {
                _socket.Connect();
            }
            _socket.OutputStream.Write(data, 0, data.Length);
            Java.Lang.Thread.Sleep(2000);
        }
        public void PrintLargeTextInChunks(string largeText)
        {
            // Convert the large text to bytes
            byte[] textBytes = Encoding.UTF8.GetBytes(largeText);

            // Define a chunk size that is within the printer's limits
            // Send the data in chunks
            if (!_socket.IsConnected)
            {
                _socket.Connect();
            }

            int chunkSizing = 1024; // Example chunk size
            List<byte[]> chunks = new List<byte[]>();
            int totalLength = textBytes.Length;
            int offset = 0;
            // Splits the bytes into 1024-byte pieces, shrinking only the last one. For example,
            // 2500 bytes give pieces of 1024, 1024 and 452, and empty text gives no pieces.
            while (offset < totalLength)
            {
                if (totalLength < offset + chunkSizing)
                    chunkSizing = totalLength - offset;
                byte[] chunk = new byte[chunkSizing];
                Array.Copy(textBytes, offset, chunk, 0, chunkSizing);
                chunks.Add(chunk);
                offset += chunkSizing;
            }
            foreach (byte[] chunk in chunks)
            {
                _socket.OutputStream.Write(chunk, 0, chunk.Length);
            }

            // Wait for the printer to finish printing
            Java.Lang.Thread.Sleep(2000);
        }
        public string FindBtAdapter()
        {
            // Returns a status string rather than a flag, so callers compare against the text
            // "found".
            if (_mBluetoothAdapter != null)
            {
                return "found";
            }

            return "No Bluetooth adapter found!";

        }
        /// <summary>
        /// Reports only whether the adapter is switched on.
        /// </summary>
        public bool CheckBtPermission()
        {
            if (_mBluetoothAdapter.IsEnabled)
            {
                return true;
            }

            return false;

        }
        /// <summary>
        /// Lists every bonded device with its name and address, not only printers, and returns an
        /// empty list when none are bonded.
        /// </summary>
        public List<BtPrinter> FindBtPrinter()
        {
            List<BtPrinter> btPrinter = new List<BtPrinter>();
            var bondedDevices = _mBluetoothAdapter.BondedDevices;
            if (bondedDevices.Count > 0)
            {
                foreach (var device in bondedDevices)
                {
                    BtPrinter devicedata = new BtPrinter()
                    {
                        Name = device.Name,
                        Address = device.Address
                    };
                    btPrinter.Add(devicedata);
                }
            }
            return btPrinter;
        }

    }
}
