/*
 * Asynchronous contract for Bluetooth printing: list devices as names or as BtPrinter objects,
 * connect by device name, send raw bytes, and close the socket.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace sApp.DependencyServices
{
    public interface IBlueToothService
    {
        IList<string> GetDeviceList();
        IList<BtPrinter> GetDeviceList2();
        Task Print(string deviceName, byte[] dataArray);
        Task Connect(string deviceName);
        Task PrintData(string deviceName, byte[] dataArr);
        Task CloseSoket();
    }
}
