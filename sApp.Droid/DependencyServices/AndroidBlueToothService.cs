/*
 * Lists paired Bluetooth devices, sends bytes to one of them over an RFCOMM socket, and turns an
 * image into a printer raster stream. GetImage calls GetBitmapData, which scales the image to 600
 * pixels wide and reduces each pixel to one dark-or-light dot, then packs the dots into 24-row
 * bands wrapped in escape sequences. Print and PrintData each open, write to and close their own
 * socket. Connect instead stores its socket in a field that PrintData2 writes to and CloseSoket
 * closes, so Connect has to run before those two. Devices are matched by display name, and the
 * first match wins.
 */
using Android.Bluetooth;
using Android.Graphics;
using sApp.Droid.DependencyServices;
using sApp.DependencyServices;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

[assembly: Dependency(typeof(AndroidBlueToothService))]
namespace sApp.Droid.DependencyServices
{
    public class AndroidBlueToothService : IBlueToothService
    {

        /// <summary>
        /// Returns null when the phone has no Bluetooth adapter, and keeps duplicate names if two
        /// bonded devices share one.
        /// </summary>
        public IList<string> GetDeviceList()
        {
            
            using (BluetoothAdapter adapter = BluetoothAdapter.DefaultAdapter)
            {
                return adapter?.BondedDevices?.Select(i => i.Name).ToList();

            }
        }
        public IList<BtPrinter> GetDeviceList2()
        {

            using (BluetoothAdapter adapter = BluetoothAdapter.DefaultAdapter)
            {
                return adapter?.BondedDevices?.Select(s => new BtPrinter { Name = s.Name, Address = s.Address }).ToList();

            }
        }
        public async Task Print(string deviceName, byte[] dataArray)
        {
            using (BluetoothAdapter adapter = BluetoothAdapter.DefaultAdapter)
            {
                // If no bonded device has this name, device is null, no socket is created and the
                // method returns without sending anything.
                BluetoothDevice device = adapter?.BondedDevices?.Where(bd => bd?.Name == deviceName).FirstOrDefault();
                try
                {
                    using (BluetoothSocket socket = device?.CreateRfcommSocketToServiceRecord(Java.Util.UUID.FromString("00001101-0000-1000-8000-00805f9b34fb")))
                    {
                        socket?.Connect();
                        socket?.OutputStream.Write(dataArray, 0, dataArray.Length);
                        socket?.Close();
                    }
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
        }
        /// <summary>
        /// The image is scaled to 600 pixels wide, keeping its aspect ratio, and gets one bit per
        /// pixel stored row by row at index y * width + x, where true means dark. A 1200x800 input
        /// gives a scale of 0.5, a 600x400 bitmap and 240000 bits.
        /// </summary>
        public BitmapData GetBitmapData(byte[] dataArr)
        {
            using (Bitmap bmp = BitmapFactory.DecodeByteArray(dataArr, 0, dataArr.Length))
            {
                double scale = (double)600 / bmp.Width;

                Bitmap rszBitmap = Bitmap.CreateScaledBitmap(bmp, 600, (int)(scale * bmp.Height), false);

                var iBitPos = 0;

                var widthPercentageScale = (double)1;
                var newHeight = (int)(rszBitmap.Height * widthPercentageScale);
                var newWidth = (int)(rszBitmap.Width * widthPercentageScale);
                var newSize = newWidth * newHeight;
                var dots = new BitArray(newSize);
                for (var y = 0; y < newHeight; y++)
                {
                    for (var x = 0; x < newWidth; x++)
                    {
                        var orgX = (int)(x / widthPercentageScale);
                        var orgY = y;

                        var pixel = rszBitmap.GetPixel(orgX, orgY);
                        // GetPixel returns a packed ARGB int, and these masks pick out the red,
                        // green and blue bytes, ignoring alpha.
                        var red = (pixel & 0xFF0000) >> 0x10;
                        var green = (pixel & 0xFF00) >> 8;
                        var blue = pixel & 0xFF;

                        // Pure white gives 255 and no dot, pure black gives 0 and a dot, and a
                        // mid-gray of 128 just misses the threshold.
                        int gray = (int)((red * .3) + (green * .59) + (blue * .11));

                        dots[iBitPos] = gray < 127;
                        iBitPos++;

                    }
                }
                return new BitmapData()
                {
                    Dots = dots,
                    Height = rszBitmap.Height,
                    Width = (int)(rszBitmap.Width * widthPercentageScale)
                };
            }
        }
        /// <summary>
        /// The stream is a reset and spacing setup, then one bit-image line per 24-row band, then a
        /// closing sequence and eight line feeds. The 600x400 example makes 17 bands, starting at
        /// rows 0, 24, up to 384.
        /// </summary>
        public byte[] GetImage(byte[] dataArr)
        {
            BitmapData bitmapData = GetBitmapData(dataArr);
            var dots = bitmapData.Dots;
            // Only two bytes are sent. On a little-endian device these are the low byte then the
            // high byte, so a width of 600 (0x258) goes out as 0x58, 0x02.
            byte[] widthBytes = BitConverter.GetBytes(bitmapData.Width);
            int y = 0;
            BinaryWriter bw = new BinaryWriter(new MemoryStream());
            bw.Write((char)0x1B);
            bw.Write((char)0x40);
            bw.Write((char)0x1B);
            bw.Write((char)0x33);
            bw.Write((byte)24); //24 dot line spacing

            bw.Write((char)0x1B);
            bw.Write((char)0x55); //unidirectional mode ON
            bw.Write((byte)1);
            while (y < bitmapData.Height)
            {
                bw.Write((char)0x1B);
                bw.Write((char)0x2A);
                bw.Write((byte)33);
                bw.Write(widthBytes[0]);
                bw.Write(widthBytes[1]);
                for (int x = 0; x < bitmapData.Width; ++x)
                {
                    for (int k = 0; k < 3; ++k)
                    {
                        byte slice = 0;
                        for (int b = 0; b < 8; ++b)
                        {
                            // Because y is always a multiple of 24, y / 8 is exact and yy runs
                            // from y to y + 23 across k and b. Row y + 8k + b goes into bit 7 - b,
                            // so the top row of each byte lands in the high bit.
                            int yy = (y / 8 + k) * 8 + b;
                            int i = yy * bitmapData.Width + x;
                            bool v = false;
                            // Rows below the image in the last band fall outside Dots and print
                            // blank. With a height of 400, the band at 384 fills rows 400 to 407
                            // with zeros.
                            if (i < dots.Length)
                            {
                                v = dots[i];
                            }
                            slice |= (byte)((v ? 1 : 0) << (7 - b));
                        }
                        bw.Write(slice);
                    }
                }
                y += 24;
                bw.Write('\n');
            }
            bw.Write((char)0x1B);
            bw.Write((char)0x32);
            bw.Write((char)0x1B);
            bw.Write((char)0x40);
            bw.Write((byte)30);
            bw.Write('\n');
            bw.Write('\n');
            bw.Write('\n');
            bw.Write('\n');
            bw.Write('\n');
            bw.Write('\n');
            bw.Write('\n');
            bw.Write('\n');

            bw.Flush();
            return ((MemoryStream)bw.BaseStream).ToArray();
        }
        /// <summary>
        /// Keeps the socket in bluetoothSocket for PrintData2 and CloseSoket, and sets that field
        /// to null when no device matches.
        /// </summary>
        public async Task Connect(string deviceName)
        {
            using (BluetoothAdapter adapter = bluetoothAdapter = BluetoothAdapter.DefaultAdapter)
            {
                BluetoothDevice device = adapter?.BondedDevices?.Where(bd => bd?.Name == deviceName).FirstOrDefault();
                try
                {
                    bluetoothSocket = device?.CreateRfcommSocketToServiceRecord(Java.Util.UUID.FromString("00001101-0000-1000-8000-00805f9b34fb"));

                    bluetoothSocket?.Connect();
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
        }
        /// <summary>
        /// Connects the same way Connect does and overwrites the stored socket, then sends the
        /// image and closes the socket. A later PrintData2 therefore needs a fresh Connect.
        /// </summary>
        public async Task PrintData(string deviceName, byte[] dataArr)
        {
            using (BluetoothAdapter adapter = bluetoothAdapter = BluetoothAdapter.DefaultAdapter)
            {
                BluetoothDevice device = adapter?.BondedDevices?.Where(bd => bd?.Name == deviceName).FirstOrDefault();
                try
                {
                    bluetoothSocket = device?.CreateRfcommSocketToServiceRecord(Java.Util.UUID.FromString("00001101-0000-1000-8000-00805f9b34fb"));

                    bluetoothSocket?.Connect();
                    if(bluetoothSocket.IsConnected)
                    {
                        byte[] imageArry = GetImage(dataArr);
                        bluetoothSocket?.OutputStream.Write(imageArry, 0, imageArry.Length);
                        bluetoothSocket.Close();
                    }

                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
        }
        /// <summary>
        /// deviceName is not used here. The image goes to the socket stored by Connect or
        /// PrintData, and the write is skipped when that field is null.
        /// </summary>
        public async Task PrintData2(string deviceName, byte[] dataArr)
        {
            try
            {
                byte[] imageArry = GetImage(dataArr);
                bluetoothSocket?.OutputStream.Write(imageArry, 0, imageArry.Length);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        public async Task CloseSoket()
        {
            try
            {
                bluetoothSocket.Close();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }


        /// <summary>
        /// Dots is row-major with Width * Height entries, and GetImage indexes it by that layout.
        /// </summary>
        public class BitmapData
        {
            public BitArray Dots { get; set; }

            public int Height { get; set; }

            public int Width { get; set; }
        }

        private BluetoothAdapter bluetoothAdapter;
        private BluetoothSocket bluetoothSocket;
    }
}
