/*
 * Turns a task's settings into one text: a header followed by one " Property: value ;" piece per
 * setting, joined with nothing in between.
 */
using System.Collections.Generic;

namespace qualelia.DBSyncPlugin
{
    public class PluginDataSerializer
    {
        public static string GetPluginSyncData(IDBSyncPluginData data)
        {
            // A null task gives the fixed text "no data" instead of throwing.
            if (data == null)
            {
                return "no data";
            }

            // DbPass and UNCPass are not among the pieces, so neither password appears in the
            // text. A null string property prints as nothing, for example " DbServer:  ;".
            List<string> dataLines = new List<string>()
            {
                "IFileValidationPluginData: ",
                $" {nameof(IDBSyncPluginData.Name)}: {data.Name} ;",

                $" {nameof(IDBSyncPluginData.DbNamedServer)}: {data.DbNamedServer} ;",
                $" {nameof(IDBSyncPluginData.DbServer)}: {data.DbServer} ;",
                $" {nameof(IDBSyncPluginData.DbName)}: {data.DbName} ;",
                $" {nameof(IDBSyncPluginData.DbTblName)}: {data.DbTblName} ;",
                $" {nameof(IDBSyncPluginData.DbProvider)}: {data.DbProvider.ToString()} ;",
                $" {nameof(IDBSyncPluginData.DbAuthenticateNT)}: {data.DbAuthenticateNT} ;",
                $" {nameof(IDBSyncPluginData.DbUserName)}: {data.DbUserName} ;",
                $" {nameof(IDBSyncPluginData.DeleteInvalidReferences)}: {data.DeleteInvalidReferences.ToString()} ;",
                $" {nameof(IDBSyncPluginData.UseDirectoryReplacement)}: {data.UseDirectoryReplacement.ToString()} ;",
                $" {nameof(IDBSyncPluginData.DirectoryOriginal)}: {data.DirectoryOriginal} ;",
                $" {nameof(IDBSyncPluginData.DirectoryReplace)}: {data.DirectoryReplace} ;",
                $" {nameof(IDBSyncPluginData.UNCLogin)}: {data.UNCLogin} ;"
            };
            // Each piece is appended in list order, so Name "Sync" produces
            // "IFileValidationPluginData:  Name: Sync ; DbNamedServer: False ;..." and so on.
            string dataOut = "";
            dataLines.ForEach(x => dataOut += x);

            return dataOut;
        }
    }
}
