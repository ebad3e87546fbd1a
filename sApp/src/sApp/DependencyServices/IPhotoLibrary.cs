/*
 * Platform contract that writes raw bytes as a photo or Excel file into a folder and reports
 * success.
 */
using System.Threading.Tasks;

namespace sApp.DependencyServices
{
    public interface IPhotoLibrary
    {
        Task<bool> SavePhotoAsync(byte[] data, string folder, string filename);
        Task<bool> SaveExcelAsync(byte[] data, string folder, string filename);
    }
}
