/*
 * Exposes a directory path to be replaced and the path replacing it.
 */
using System;

namespace qualelia.DBSyncPlugin.Plugin.ControlCollection
{
    interface IReplaceDirectoryByArchiveFolder
    {
        String DirectoryOriginal { set; get; }
        String DirectoryReplace { set; get; }
    }
}
