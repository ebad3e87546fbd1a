using System.IO;
using Xamarin.Essentials;

namespace sApp.Local
{
    /// <summary>
    /// Where the phone's SQLite database lives: a file in the app's private folder.
    /// </summary>
    public static class SQliteConstants
    {
        public const string DatabaseFilename = "sApp.db3";

        public static string DatabasePath => Path.Combine(FileSystem.AppDataDirectory, DatabaseFilename);
    }
}
