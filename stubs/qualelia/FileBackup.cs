// Stand-in for the host program's utility library (qualelia.Utility), which can't be had.
using System.IO;

namespace qualelia.Utility
{
    public static class FileBackup
    {
        /// <summary>
        /// keeps the file as the newest of the numbered backups {baseName}_{first}.. {baseName}_{max} in the directory,
        /// the older ones shifted by one and the oldest dropped
        /// </summary>
        public static void Backup(string fileName, string directory, string baseName, int first, int max)
        {
            if (!File.Exists(fileName))
                return;
            string extension = Path.GetExtension(fileName);
            string BackupName(int i) => Path.Combine(directory, baseName + "_" + i + extension);
            File.Delete(BackupName(max));
            for (int i = max - 1; i >= first; i--)
            {
                if (File.Exists(BackupName(i)))
                    File.Move(BackupName(i), BackupName(i + 1));
            }
            File.Move(fileName, BackupName(first));
        }
    }
}
