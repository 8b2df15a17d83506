/*
 * Turns a provider dialect and plain values into SQL text: date literals and SELECT, UPDATE,
 * DELETE and ALTER TABLE ADD statements. It also maps an ODBC data source to a dialect by reading
 * its driver name from the Windows registry. Statements are built by string concatenation. Values,
 * constraints and names go in verbatim, except that string values are quoted and some names are
 * bracketed. Several builders return an empty string when they cannot produce a statement, and
 * PluginDBConnection checks for that before executing.
 */
using System;
using System.Collections.Generic;
using Microsoft.Win32;

namespace qualelia.DBSyncPlugin.Plugin.DB_UTILS
{
    public class SqlStmtBuilder
    {
        /// <summary>
        /// Formats the value as yyyy-MM-dd HH:mm:ss inside each dialect's conversion call, which
        /// drops fractions of a second. MsSql style 120 expects that same layout. Any other
        /// provider, such as Odbc, MsAccess or Postgres, gets an empty string.
        /// </summary>
        internal static string DateTimeToDbDateTime(DbProviderEnum dataBaseProvider, DateTime value)
        {
            switch (dataBaseProvider)
            {
                case DbProviderEnum.MsSql:
                    return String.Format("Convert(datetime, '{0}' , 120)", value.ToString("yyyy-MM-dd HH:mm:ss"));
                case DbProviderEnum.Oracle:
                    return String.Format("TO_DATE( '{0}', 'YYYY-MM-DD HH24:MI:SS')", value.ToString("yyyy-MM-dd HH:mm:ss"));
                case DbProviderEnum.MySql:
                    return String.Format("TIMESTAMP('{0}')", value.ToString("yyyy-MM-dd HH:mm:ss"));
                case DbProviderEnum.Db2:
                    return String.Format("TO_DATE( '{0}', 'YYYY-MM-DD HH24:MI:SS')", value.ToString("yyyy-MM-dd HH:mm:ss"));
                case DbProviderEnum.SqLite:
                    return String.Format("DATETIME('{0}')", value.ToString("yyyy-MM-dd HH:mm:ss"));
                default:
                    return String.Empty;
            }
        }


        /// <summary>
        /// Looks for dbName among the value names under HKLM\SOFTWARE\ODBC\ODBC.INI\ODBC Data
        /// Sources, where each data source name maps to its driver name. Failing to open the keys
        /// or read the value yields an empty string.
        /// </summary>
        internal static string RegistryReadDriverName(string dbName)
        {
            RegistryKey odbcKey = null;

            string[] keyListStrings = null;
            string driverName = "";

            RegistryKey localMachineKey = null;
            RegistryKey dataSourcesKey = null;
            try
            {
                localMachineKey = Microsoft.Win32.Registry.LocalMachine;
                odbcKey = localMachineKey.OpenSubKey(@"SOFTWARE").OpenSubKey("ODBC");
                dataSourcesKey = odbcKey.OpenSubKey("ODBC.INI").OpenSubKey("ODBC Data Sources");
                keyListStrings = dataSourcesKey.GetValueNames();

            }
            catch
            {
                keyListStrings = null;
            }

            if (keyListStrings != null)
            {
              
                // The comparison is exact and case-sensitive; with no match, driverName stays
                // empty.
                foreach (string keyStr in keyListStrings)
                {
                    if (keyStr == dbName)
                    {
                        try
                        {
                            driverName = dataSourcesKey.GetValue(keyStr).ToString();
                        }
                        catch { }

                    }
                }
            }

            return driverName;
        }


        /// <summary>
        /// Db2, MsSql and Oracle are returned as given. For Odbc, the lowercased driver name is
        /// matched by substring and the first hit in this order wins; "MariaDB ODBC Driver"
        /// contains "mariadb" and yields MySql. Every other provider, and an Odbc name matching
        /// nothing, maps to MsSql.
        /// </summary>
        internal static DbProviderEnum GetProviderFromDriver(DbProviderEnum provider, string dbName)
        {
            if (provider == DbProviderEnum.Db2 || provider == DbProviderEnum.MsSql || provider == DbProviderEnum.Oracle) return provider;
            if (provider == DbProviderEnum.Odbc)
            {
                string driverName = RegistryReadDriverName(dbName).ToLower();
                if (driverName.Contains("sqlite")) return DbProviderEnum.SqLite;
                if (driverName.Contains("mysql") || driverName.Contains("mariadb")) return DbProviderEnum.MySql;
                if (driverName.Contains("sql server")) return DbProviderEnum.MsSql;
                if (driverName.Contains("oracle")) return DbProviderEnum.Oracle;
                if (driverName.Contains("db2")) return DbProviderEnum.Db2;
                if (driverName.Contains("access")) return DbProviderEnum.MsAccess;
                if (driverName.Contains("postgres")) return DbProviderEnum.Postgres;
            }
            return DbProviderEnum.MsSql;
        }

        /// <summary>
        /// Produces three shapes: LIMIT at the end for Db2, MySql, SqLite and Postgres; ROWNUM
        /// inside WHERE for Oracle; TOP after SELECT for all others. Only the first two qualify
        /// columns with the table name. A topRowsCount of zero or less adds no limit.
        /// whereConstraint and orderConstraint must be non-null.
        /// </summary>
        internal static string BuildSelectionString(DbProviderEnum provider, string dbName, string tableName, List<string> selectColumnList, int topRowsCount, string whereConstraint, string orderConstraint)
        {
            string selectString = "SELECT ";
            List<string> colListWithTables = new List<string>();
            CombineColumnAndTableName(tableName, selectColumnList, colListWithTables); 

            if (provider == DbProviderEnum.Db2 || provider == DbProviderEnum.MySql || provider == DbProviderEnum.SqLite || provider == DbProviderEnum.Postgres)
            {
                selectString += DBUtils.SelectColumns(colListWithTables);
                selectString += " FROM " + tableName;
                if (whereConstraint.Length > 0) selectString += " WHERE " + whereConstraint;
                if (orderConstraint.Length > 0) selectString += " " + orderConstraint;
                if(topRowsCount > 0) selectString += " LIMIT " + topRowsCount + " ";
            }
            else if (provider == DbProviderEnum.Oracle)
            {
                selectString += DBUtils.SelectColumns(colListWithTables);
                selectString += " FROM " + tableName;

                // Example: table T, columns [A], top 5 and where X=1 give "SELECT T.A  FROM T
                // WHERE  ROWNUM <= 5 AND (X=1)". The parentheses stop an OR in the caller's
                // condition from bypassing the row limit.
                if (whereConstraint.Length > 0 || topRowsCount > 0)
                {
                    selectString += " WHERE ";
                    if (topRowsCount > 0) selectString += " ROWNUM <= " + topRowsCount;

                    if (whereConstraint.Length > 0  && topRowsCount > 0) selectString += " AND ";

                    if (whereConstraint.Length > 0) selectString += "(" + whereConstraint + ")";
                }
                if (orderConstraint.Length > 0) selectString += " " + orderConstraint;
            }
            else
            {
                // Example: top 10 with columns [A] gives "SELECT  TOP 10 A  FROM T".
                if (topRowsCount > 0) selectString += " TOP " + topRowsCount + " ";
                selectString += DBUtils.SelectColumns(selectColumnList);
                selectString += " FROM " + tableName;
                if (whereConstraint.Length > 0) selectString += " WHERE " + whereConstraint;
                if (orderConstraint.Length > 0) selectString += " " + orderConstraint;
            }
            return selectString;
        }

        /// <summary>
        /// Appends "table.column" for each entry to the caller's list. An empty input leaves it
        /// empty, so SelectColumns falls back to "*".
        /// </summary>
        private static void CombineColumnAndTableName(string tableName, List<string> selectColumnList, List<string> columnListWithTables)
        {
            foreach(string col in selectColumnList)
            {
                columnListWithTables.Add( String.Format("{0}.{1}", tableName, col));
            }
        }

        /// <summary>
        /// Dialect-free SELECT with no row limit or ordering, used for the schema and row-count
        /// queries.
        /// </summary>
        internal static string BuildSelectionString( string tableName, List<string> selectColumnList, string whereConstraint)
        {
            string selectString = "SELECT ";
            selectString += DBUtils.SelectColumns(selectColumnList);
            selectString += " FROM " + tableName;
            if (whereConstraint.Length > 0) selectString += " WHERE " + whereConstraint;
            return selectString;
        }

        /// <summary>
        /// typeString is compared with System.Single and System.Double, the text
        /// typeof(...).ToString() gives; anything else becomes an integer type. Oracle always gets
        /// DECIMAL, and unlisted providers such as Odbc get an empty string. Example: MySql with
        /// System.Double gives "ALTER TABLE t ADD c DOUBLE NULL".
        /// </summary>
        internal static string BuildStmtAddNumericalColumn(DbProviderEnum provider, string tableName, string columnName, string typeString, bool nullAble = true)
        {
            string commandString = "";

            if (provider == DbProviderEnum.MsSql || provider == DbProviderEnum.Db2 || provider == DbProviderEnum.MsAccess)
            {
                commandString = nullAble ? "NULL" : "NOT NULL";
                string columnTypeString = "int";
                if (typeString.Equals(typeof(float).ToString())) columnTypeString = "float";
                if (typeString.Equals(typeof(double).ToString())) columnTypeString = "float";

                commandString = "ALTER TABLE [" + tableName + "] ADD [" + columnName + "] " + columnTypeString + " " + commandString;
            }
            else if (provider == DbProviderEnum.Oracle)
            {
                commandString = nullAble ? "NULL" : "NOT NULL";
                string columnTypeString = "DECIMAL";
                commandString = "ALTER TABLE " + tableName + " ADD " + columnName + " " + columnTypeString + " " + commandString;

            }
            else if (provider == DbProviderEnum.MySql || provider == DbProviderEnum.SqLite || provider == DbProviderEnum.Postgres)
            {
                commandString = nullAble ? "NULL" : "NOT NULL";
                string columnTypeString = "INTEGER";
                if (typeString.Equals(typeof(float).ToString())) columnTypeString = "FLOAT";
                if (typeString.Equals(typeof(double).ToString())) columnTypeString = "DOUBLE";
                commandString = "ALTER TABLE " + tableName + " ADD " + columnName + " " + columnTypeString + " " + commandString;

            }
            return commandString;
        }

        /// <summary>
        /// identValue goes into WHERE verbatim, and only MsSql brackets names. An item list
        /// yielding no assignments returns an empty string, so no UPDATE without SET is produced.
        /// Example: MsSql, table T, id 7 and an int item c with value 3 give "UPDATE [T] SET [c] =
        /// 3 WHERE [id] = 7".
        /// </summary>
        internal static string BuildStmtUpdateValues(DbProviderEnum provider, string tableName, List<IDataTableCellItem> updateColumnNameUpdateValue, string identColumn, string identValue)
        {
            string returnString = "";
            if (provider == DbProviderEnum.MsSql)
            {
                identColumn = "[" + identColumn + "]";
            }
            string whereString = String.Format(" WHERE {0} = {1}", identColumn, identValue);
            string setString = SetValueExpressionString(provider, updateColumnNameUpdateValue);
            if (String.IsNullOrEmpty(setString)) return "";
            if (provider == DbProviderEnum.MsSql)
            {
                returnString = "UPDATE [" + tableName + "] SET " + setString + whereString;
            }
            else
            {
                returnString = "UPDATE " + tableName + " SET " + setString + whereString;
            }
            return returnString;
        }

        /// <summary>
        /// Same as the single-value overload, but WHERE holds an OR chain over identValues.
        /// </summary>
        internal static string BuildStmtUpdateValues(DbProviderEnum provider, string tableName, List<IDataTableCellItem> updateColumnNameUpdateValue, string identColumn, List<string> identValues)
        {
            string returnString = "";
            if (provider == DbProviderEnum.MsSql)
            {
                identColumn = "[" + identColumn + "]";
            }
            string whereString = String.Format(" WHERE {0}" , GetORConstraint(identColumn , identValues));
            string setString = SetValueExpressionString(provider, updateColumnNameUpdateValue);
            if (String.IsNullOrEmpty(setString)) return "";
            if (provider == DbProviderEnum.MsSql)
            {
                returnString = "UPDATE [" + tableName + "] SET " + setString + whereString;
            }
            else
            {
                returnString = "UPDATE " + tableName + " SET " + setString + whereString;
            }
            return returnString;
        }

        /// <summary>
        /// Example: column id with [1, 2] gives " id = 1 OR id = 2 ". An empty list gives an empty
        /// string.
        /// </summary>
        private static string GetORConstraint(string columnName, List<string> values)
        {
            string returnString = "";
            for(int i = 0; i < values.Count; i ++) returnString += (i > 0 ? "OR" : "") + String.Format(" {0} = {1} ", columnName, values[i]);
            return returnString;
        }

        /// <summary>
        /// Builds "col = value" pairs joined by ", ". Float, double and decimal values have ','
        /// replaced by '.', and empty ones become null. Strings are quoted with inner quotes
        /// doubled, so a null or empty string becomes '' rather than null. Other types go in
        /// verbatim, or as null when empty. Example: float "3,5" gives c = 3.5; the string it's
        /// gives c = 'it''s'.
        /// </summary>
        internal static string SetValueExpressionString(DbProviderEnum provider, List<IDataTableCellItem> itemList)
        {
            string setString = "";
            foreach (IDataTableCellItem item in itemList)
            {
                if (setString.Length  > 0) setString += ", ";
                string updateValue = item.Value;
                if (item.ValueType == typeof(float) || item.ValueType == typeof(double) || item.ValueType == typeof(decimal))
                {
                    //set decimal point to '.'
                    if (String.IsNullOrEmpty(updateValue))
                    {
                        updateValue = "null";
                    }
                    else
                    {
                        updateValue = updateValue.Replace(',', '.');
                    }
                }
                if (item.ValueType == typeof(string))
                {
                    updateValue = "'" + (updateValue ?? "").Replace("'", "''") + "'";
                }
                if (String.IsNullOrEmpty(updateValue)) updateValue = "null";
                string colName = item.ColumnName;
                if (provider == DbProviderEnum.MsSql)
                {
                    colName = "[" + colName + "]";
                }
                setString += String.Format("{0} = {1}", colName, updateValue);
            }
            return setString;
        }

        /// <summary>
        /// Only MsSql brackets names. identValue is inserted verbatim, so string keys must already
        /// be quoted. Example: Oracle, T, id, 7 gives "DELETE FROM T  WHERE id = 7".
        /// </summary>
        internal static string BuildStmtDelete(DbProviderEnum provider, string tableName,  string identColumn, string identValue)
        {
            string returnString = "";

            if (provider == DbProviderEnum.MsSql)
            {
                identColumn = "[" + identColumn + "]";
            }
            string whereString = String.Format(" WHERE {0} = {1}", identColumn, identValue);
            if (provider == DbProviderEnum.MsSql)
            {
                returnString = "DELETE FROM [" + tableName + "] " + whereString;
            }
            else
            {
                returnString = "DELETE FROM " + tableName + " " + whereString;
            }
            return returnString;
        }

        /// <summary>
        /// WHERE holds an OR chain over identValues. An empty list leaves " WHERE " with no
        /// condition after it.
        /// </summary>
        internal static string BuildStmtDelete(DbProviderEnum provider, string tableName, string identColumn, List<string> identValues)
        {
            string returnString = "";

            if (provider == DbProviderEnum.MsSql)
            {
                identColumn = "[" + identColumn + "]";
            }
            string whereString = String.Format(" WHERE {0}", GetORConstraint(identColumn , identValues));
            if (provider == DbProviderEnum.MsSql)
            {
                returnString = "DELETE FROM [" + tableName + "] " + whereString;
            }
            else
            {
                returnString = "DELETE FROM " + tableName + " " + whereString;
            }
            return returnString;
        }

        /// <summary>
        /// The provider is ignored and nothing is bracketed. With no WHERE clause, the assignment
        /// applies to every row.
        /// </summary>
        internal static string BuildStmtUpdate(DbProviderEnum provider, string tableName, string columnName, string updateValue)
        {
            string returnString = "UPDATE " + tableName + " SET " + columnName + " = " + updateValue; 

            return returnString;
        }

        /// <summary>
        /// Forwards with an empty order clause.
        /// </summary>
        internal static string BuildSelectionString(DbProviderEnum provider, string dbName, string tableName, List<string> selectColumnList, int topRowsCount, string whereConstraint)
        {
            return BuildSelectionString(provider, dbName, tableName, selectColumnList, topRowsCount, whereConstraint, "");
        }
    }
}
