using System;

namespace qualelia.DBSyncPlugin.Plugin.DB_UTILS
{
    /// <summary>
    /// value of a table column to be written
    /// </summary>
    public class DataTableCellItem : IDataTableCellItem
    {
        public DataTableCellItem(String columnName, String value, Type valueType)
        {
            ColumnName = columnName;
            Value = value;
            ValueType = valueType;
        }

        public String ColumnName { get; }
        public String Value { get; set; }
        public Type ValueType { get; }
    }
}
