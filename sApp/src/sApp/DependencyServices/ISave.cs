/*
 * Synchronous platform contract that saves a memory stream under a filename with a content type.
 */
using System.IO;

namespace sApp.DependencyServices
{
    public interface ISave
    {
        void Save(string filename, string contentType, MemoryStream stream);
    }
}
