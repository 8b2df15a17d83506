using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace qualelia.DBSyncPlugin.Utility
{
    /// <summary>
    /// file found in a directory listing
    /// </summary>
    class FileData
    {
        public string Name { get; set; }
    }

    static class FastDirectoryEnumerator
    {
        /// <summary>
        /// lists the files of the directory matching the pattern, taken at the time of the call
        /// </summary>
        public static IEnumerable<FileData> EnumerateFiles(string path, string searchPattern, SearchOption searchOption)
        {
            return Directory.GetFiles(path, searchPattern, searchOption).Select(f => new FileData { Name = Path.GetFileName(f) }).ToList();
        }
    }
}
