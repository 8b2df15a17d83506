/*
 * Describes a table cell by its column name, its value as a string, and the type of that value.
 */
using System;

namespace qualelia.DBSyncPlugin.Plugin.DB_UTILS
{
    public interface IDataTableCellItem
    {
        String ColumnName { get;}
        String Value { get; set; }
        Type ValueType { get; }
    }
}
