/*
 * Lists the database back ends that a sync entry can be set to use.
 */
using qualelia.DBSyncPlugin.Plugin.ControlCollection;

namespace qualelia.DBSyncPlugin {
    public enum DbProviderEnum
    {
        MsSql, Odbc, Oracle, Db2, MySql, SqLite, MsAccess, Postgres
    }
}
