/*
 * Synchronous printer contract: find the Bluetooth adapter and printers, connect by MAC address,
 * convert text to ASCII bytes, send strings or bytes, print long text in chunks, and close.
 */
using System.Collections.Generic;

namespace sApp.DependencyServices
{
    public interface IMobilePrinter
    {
        string FindBtAdapter();
        List<BtPrinter> FindBtPrinter();
        void Connect(string macAddress);
        byte[] StringToAscii(string inputString);
        void SendDataString(string text, string deviceName);
        void SendDataByte(byte[] data, string deviceName);
        void PrintLargeTextInChunks(string largeText);
        void Close();
    }

}
