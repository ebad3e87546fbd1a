/*
 * Awaitable form of the stream-saving contract, which returns a Task instead of void.
 */
using System.IO;
using System.Threading.Tasks;

namespace sApp.DependencyServices
{
    public interface ISaveWindows
    {
        Task Save(string filename, string contentType, MemoryStream stream);
    }
}
