/*
 * Declares the settings that one database sync entry carries. These are a name, the connection
 * details for the chosen provider and credentials, and options for deleting invalid references and
 * for replacing directories. They also include a login for a UNC share and the id and GUID of a
 * plugin task. Every member can be both read and written.
 */
using System;

namespace qualelia.DBSyncPlugin
{
    public interface IDBSyncPluginData
    {
        #region Name
        string      Name { set; get; }
        #endregion Name

        #region DB
        bool        DbNamedServer { set; get; }
        string      DbServer { set; get; }
        string      DbName { set; get; }
        string      DbTblName { set; get; }

        DbProviderEnum DbProvider { set; get; }
        bool        DbAuthenticateNT { set; get; }
        string      DbUserName { set; get; }
        string      DbPass { set; get; }
        #endregion DB

        #region DBOption
        bool        DeleteInvalidReferences { set; get; }
        /// <summary>
        /// Works together with DirectoryOriginal and DirectoryReplace below, which make up the path
        /// pair.
        /// </summary>
        bool         UseDirectoryReplacement { set; get; }
        String      DirectoryOriginal { set; get; }
        String      DirectoryReplace { set; get; }
        String UNCLogin { set; get; }
        String UNCPass { set; get; }
        int PluginTaskParentId { set; get; }
        Guid PluginTaskGuid { set; get; }
        #endregion DBOption
    }
}
