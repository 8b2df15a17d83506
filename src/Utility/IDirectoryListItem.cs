using System;
using System.Collections.Generic;

namespace qualelia.DBSyncPlugin.Utility
{
    interface IDirectoryListItem
    {
        String Directory { set; get; }
        Boolean DirectoryValid { get; set; }
        IEnumerable<FileData> FileEnumerator { set; get; }

        Boolean FileExists(String fileName);
        DateTime LastTimeChecked { set; get; }

        void Set(String directory, Boolean directoryValid, DateTime timeChecked, IEnumerable<FileData> fileEnumerator);
        void Update(Boolean directoryValid, DateTime timeChecked, IEnumerable<FileData> fileEnumerator=null);
    }
}
