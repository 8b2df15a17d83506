/*
 * Answers whether files exist while reducing file system calls, which helps most with network
 * paths. FileValidationHandler caches one DirectoryListItem per checked directory, holding whether
 * the directory existed and a listing of its top-level *.dat files. A shortcut to the last used
 * entry is kept as well. FileValid either checks the disk directly (conventional search) or uses
 * the cache, and adds unseen directories through a private event wired to AddDirectoryToList.
 * GetDirectoryItem hands out cached valid entries, rebuilds them when duplicates turn up, and
 * reports this through NewMessage.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using static System.IO.Path;
using System.IO;

namespace qualelia.DBSyncPlugin.Utility
{
    interface IDirectoryListItem
    {
        string Directory { get; set; }
        /// <summary>
        /// directory exists
        /// </summary>
        bool DirectoryValid { get; set; }
        DateTime LastTimeChecked { get; set; }
        /// <summary>
        /// Listing that FileExists searches on every call; null when the directory was recorded as
        /// invalid.
        /// </summary>
        IEnumerable<FileData> FileEnumerator { get; set; }

        void Set(string directory, bool directoryValid, DateTime timeChecked, IEnumerable<FileData> fileEnumerator);

        void Update(bool directoryValid, DateTime timeChecked, IEnumerable<FileData> fileEnumerator = null);

        bool FileExists(string fileName);
    }

    class DirectoryListItem : IDirectoryListItem
    {
        public string Directory { get; set; }
        public bool DirectoryValid { get; set; }
        public DateTime LastTimeChecked { get; set; }
        public IEnumerable<FileData> FileEnumerator { get; set; }
        public DirectoryListItem(string directory, bool directoryValid, DateTime timeChecked, IEnumerable<FileData> fileEnumerator)
        {
            Set(directory, directoryValid, timeChecked, fileEnumerator);
        }
        /// <summary>
        /// An invalid directory drops its listing, so FileExists must not be called on such an
        /// item: Any on a null source throws. FileValid checks DirectoryValid first.
        /// </summary>
        public void Set(string directory, bool directoryValid, DateTime timeChecked, IEnumerable<FileData> fileEnumerator)
        {
            Directory = directory;
            DirectoryValid = directoryValid;
            LastTimeChecked = timeChecked;
            if (DirectoryValid)
            {
                FileEnumerator = fileEnumerator;
            }
            else
            {
                FileEnumerator = null;
            }
        }
        /// <summary>
        /// Unlike Set, an invalid update keeps the old listing, while a valid update with the
        /// default argument leaves the listing null.
        /// </summary>
        public void Update(bool directoryValid, DateTime timeChecked, IEnumerable<FileData> fileEnumerator = null)
        {
            DirectoryValid = directoryValid;
            LastTimeChecked = timeChecked;
            if (DirectoryValid)
            {
                FileEnumerator = fileEnumerator;
            }
        }
        /// <summary>
        /// Compares only the file name part, ignoring case, so "C:\d\A.DAT" matches a listed
        /// "a.dat".
        /// </summary>
        public bool FileExists(string fileName)
        {
            string fName = GetFileName(fileName);
            return FileEnumerator.Any(fn => string.Equals(fn.Name, fName, StringComparison.InvariantCultureIgnoreCase));
        }
    }

    class FileValidationHandler
    {
        /// <summary>
        /// Holds valid and invalid entries alike, and the same directory can appear more than once.
        /// </summary>
        public List<IDirectoryListItem> CheckedDirectories = new List<IDirectoryListItem>();
        public event EventHandler<MessageEventArgs> NewMessage = delegate { };
        /// <summary>
        /// Shortcut to the most recently used entry; it starts as an empty, invalid directory.
        /// </summary>
        IDirectoryListItem _lastCheckedDirectory;
        public FileValidationHandler()
        {
            // Must be wired here, because FileValid raises ValidDirectory to record new
            // directories.
            ValidDirectory += AddDirectoryToList;
            _lastCheckedDirectory = new DirectoryListItem("", false, DateTime.Now, null);
        }
        public IEnumerable<IDirectoryListItem> KnownValidDirectories => CheckedDirectories.Where(cx => cx.DirectoryValid);
        public IEnumerable<IDirectoryListItem> KnownDirectories => CheckedDirectories;

        public static bool FileExists(string fileName)
        {
            return File.Exists(fileName);
        }
        /// <summary>
        /// The conventional path checks the directory, reconnecting with the login data when
        /// needed, then calls File.Exists without caching. Otherwise the shortcut entry is tried
        /// first, then the known valid entries. Only an unknown directory is checked on disk and
        /// then recorded. Cached listings hold only *.dat files, so a non-.dat file in a cached
        /// directory reports false.
        /// </summary>
        public bool FileValid(string fileName, ILoginData loginData, bool conventionalSearch = false)
        {
            bool fileExists = false;

            if (conventionalSearch)
            {
                string searchDirectory = GetDirectoryName(fileName);
                if (DirectoryValid(searchDirectory, loginData))
                {
                    fileExists = File.Exists(fileName);
                }
                return fileExists; //conventional search   
            }

            //especially for network database connection utilize combination of directory and filelist
            //1. check whether directory exists with an advanced method using directorylist for time reduction within FileValidationHandler
            //1.1 for Directory that is not jet in DirectoryList - check if it exists - add it to list

            bool valid = false;
            bool already_in_list = false;
            string directory = GetDirectoryName(fileName);

            // This match is case-sensitive, unlike the list lookups. Before any directory is
            // recorded, a bare name such as "a.dat" has directory "" and matches the initial empty
            // entry, so it returns false.
            if (_lastCheckedDirectory.Directory.Equals(directory))
            {
                if (!_lastCheckedDirectory.DirectoryValid)
                    return false;

                return _lastCheckedDirectory.FileExists(fileName);
            }

            // already_in_list comes back true only when a valid entry for this directory already
            // exists.
            if (DirectoryValid(directory, out already_in_list, true))
            {
                valid = true;
                if (already_in_list)
                {
                    fileExists = CheckFileExistenceWithDirectoryList(fileName, directory);
                }
                else
                {
                    fileExists = File.Exists(fileName);
                }
            }

            if (!already_in_list)
            {
                // Invalid directories are recorded too. Invalid ones are not found by the
                // valid-only lookup, so they are checked on disk again on later calls.
                ValidDirectory(directory, valid); //append directory and File-List to Directory-List
            }

            return fileExists;
        }

        private bool CheckFileExistenceWithDirectoryList(string fileName, string directory)
        {
            // First throws when nothing matches; it is reached only after DirectoryValid found a
            // valid entry for this directory.
            _lastCheckedDirectory = KnownValidDirectories.First(dx => dx.Directory.Equals(directory, StringComparison.OrdinalIgnoreCase));

            return _lastCheckedDirectory.FileExists(fileName);
        }

        /// <summary>
        /// If the directory is not visible, the host is asked to reconnect with the login's
        /// credentials and access is probed again. UnauthorizedAccessException counts as existing,
        /// because the path is there even though access was denied. Any other exception, or null
        /// login data, gives false.
        /// </summary>
        private bool DirectoryValid(string directory, ILoginData task)
        {
            if (System.IO.Directory.Exists(directory))
                return true;
            bool exists;
            if (task != null)
            {
                PluginCollection.Host.TryReconnect(directory, task.Username, task.Password);
                try
                {
                    System.IO.Directory.GetAccessControl(directory);
                    exists = true;
                }
                catch (UnauthorizedAccessException)
                {
                    exists = true;
                }
                catch
                {
                    exists = false;
                }
            }
            else
                return false;
            return exists;
        }
        /// <summary>
        /// With checkKnownDirectories, only valid entries count as known; in every other case the
        /// answer comes from Directory.Exists and alreadyInList is false.
        /// </summary>
        private bool DirectoryValid(string directory, out bool alreadyInList, bool checkKnownDirectories = false)
        {
            if (checkKnownDirectories && KnownValidDirectories.Any(t => t.Directory.Equals(directory, StringComparison.OrdinalIgnoreCase)))
            {
                alreadyInList = true;
                return true;
            }

            alreadyInList = false;

            return System.IO.Directory.Exists(directory);
        }
        private delegate void DirectoryHandler(string directory, bool valid);
        /// <summary>
        /// The empty default delegate means raising the event never meets a null invocation list.
        /// </summary>
        private event DirectoryHandler ValidDirectory = delegate { };
        /// <summary>
        /// A valid directory always gets a new entry with a fresh *.dat listing. An invalid one
        /// that is already known only becomes the shortcut entry. So a directory that later appears
        /// gets a second, valid entry next to its old invalid one.
        /// </summary>
        private void AddDirectoryToList(string directory, bool valid)
        {
            IEnumerable<FileData> files = null;
            if (valid)
            {
                files = FastDirectoryEnumerator.EnumerateFiles(directory, "*.dat", SearchOption.TopDirectoryOnly);
            }
            else if (KnownDirectories.Any(t => t.Directory.Equals(directory, StringComparison.OrdinalIgnoreCase)))
            {
                _lastCheckedDirectory = KnownDirectories.First(dx => dx.Directory.Equals(directory, StringComparison.OrdinalIgnoreCase));
                return;
            }
            CheckedDirectories.Add(new DirectoryListItem(directory, valid, DateTime.Now, files));
            _lastCheckedDirectory = CheckedDirectories[CheckedDirectories.Count - 1];
        }

        /// <summary>
        /// Returns the single valid entry when one exists. Single throws when two valid entries
        /// match, and the catch then removes every entry for that directory, valid or invalid,
        /// before a fresh one is built. When no valid entry exists, a new one is appended even if
        /// an invalid entry is present. This method does not move the shortcut entry.
        /// </summary>
        public IDirectoryListItem GetDirectoryItem(string directory)
        {
            try
            {
                if (KnownValidDirectories.Any(t => t.Directory.Equals(directory, StringComparison.OrdinalIgnoreCase)))
                {
                    return KnownValidDirectories.Single(sx => sx.Directory.Equals(directory, StringComparison.OrdinalIgnoreCase));
                }
            }
            catch
            {
                NewMessage(this, new MessageEventArgs(qualelia.Logging.Level.Exception, string.Format("duplicity detected in directorylist {0} ", directory)));
                //clean list
                while (CheckedDirectories.Count(t => t.Directory.Equals(directory, StringComparison.OrdinalIgnoreCase)) > 0)
                {
                    var list = CheckedDirectories.Select(t => t.Directory).ToList();
                    int i = list.FindLastIndex(t => t.Equals(directory, StringComparison.OrdinalIgnoreCase));
                    CheckedDirectories.RemoveAt(i);
                }
                NewMessage(this, new MessageEventArgs(qualelia.Logging.Level.Info, string.Format("duplicity cleared for {0} ", directory)));
            }

            bool valid = System.IO.Directory.Exists(directory);
            IEnumerable<FileData> files = null;

            if (valid)
            {
                files = FastDirectoryEnumerator.EnumerateFiles(directory, "*.dat", SearchOption.TopDirectoryOnly);
            }

            DirectoryListItem dirItem = new DirectoryListItem(directory, valid, DateTime.Now, files);
            CheckedDirectories.Add(dirItem);
            return dirItem;
        }

        /// <summary>
        /// Only the list is cleared; the shortcut entry stays, so FileValid can still answer from
        /// it for the last directory.
        /// </summary>
        public void clearPathList()
        {
            CheckedDirectories.Clear();
        }
    }
}
