/*
 * Wraps a caller-supplied DbConnection and runs the SQL that SqlStmtBuilder builds in the dialect
 * resolved by SetConnection. Read methods reopen the connection if needed and load results into a
 * DataTable; they return null on a DbException. Write methods hand their statement to ExecNoQuery
 * and report success when it returns zero or more. Database errors and progress notes go out
 * through NewMessage instead of being thrown, so SetConnection or Connect with a connection must
 * come first.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using qualelia.DBSyncPlugin.Utility;
using qualelia.Logging;

namespace qualelia.DBSyncPlugin.Plugin.DB_UTILS
{
    public class PluginDBConnection
    {
        /// <summary>
        /// The only connection used. Connect(DbConnection) replaces it, and ReleaseConnection sets
        /// it to null. A DbException while opening also sets it to null.
        /// </summary>
        private DbConnection _connection;
        /// <summary>
        /// Schema of the table most recently looked up by ColumnExists.
        /// </summary>
        private DataTable _lastRequestedTable;
        /// <summary>
        /// Assigned by each transactional ExecNoQuery and never cleared afterwards, so it refers to
        /// the last transaction begun.
        /// </summary>
        private DbTransaction _transaction;

        /// <summary>
        /// Starts with an empty handler, so NewMessage can be invoked without a null check when
        /// nobody subscribes.
        /// </summary>
        public event EventHandler<MessageEventArgs> NewMessage = (e,t) => { };

        private DateTime _LastTimeStampQueryGotExecuted = DateTime.Now; //last time the timestamp query got executed

        public PluginDBConnection()
        {
        }

        /// <summary>
        /// Keeps the provider as given and derives the SQL dialect from it. For Odbc, the dialect
        /// comes from the driver registered for dbName. It then adopts and opens the connection and
        /// returns Connect's result.
        /// </summary>
        public bool SetConnection(DbProviderEnum provider, string dbName, DbConnection connection)
        {
            this.DbProviderPhysical = provider;
            this.DbProviderLogical = SqlStmtBuilder.GetProviderFromDriver(provider, dbName);
            return Connect(connection);
        }

        /// <summary>
        /// Open, Fetching and Executing count as connected; Closed, Connecting and Broken do not.
        /// </summary>
        public bool Connected
        {
            get
            {
                if (_connection == null) return false;
                ConnectionState _connectionState = _connection.State;
                if (_connectionState == ConnectionState.Open || _connectionState == ConnectionState.Fetching || _connectionState == ConnectionState.Executing)
                    return true;
                else return false;
            }
        }

        public string ConnectionString
        {
            get
            {
                if (_connection == null) return "";
                return _connection.ConnectionString;
            }
        }

        /// <summary>
        /// The provider the connection was created with, possibly Odbc. Every statement built here
        /// uses DbProviderLogical instead.
        /// </summary>
        public DbProviderEnum DbProviderPhysical { get; set; }
        public DbProviderEnum DbProviderLogical { get; set; }

        public string DbName
        {
            get
            {
                if (_connection == null) return "";
                return _connection.Database;
            }
        }

        /// <summary>
        /// Keeps the current connection and returns true when the new one has an equal connection
        /// string and the current one is open. Otherwise it closes the current one, adopts the new
        /// one and opens it. A null argument changes nothing and returns false.
        /// </summary>
        public bool Connect(DbConnection connection)
        {
            if (connection == null) return false;

            if (_connection == null) _connection = connection;
            else
            {
                if (_connection.ConnectionString.Equals(connection.ConnectionString) && this.Connected)
                {
                    NewMessage(this, new MessageEventArgs( Level.Info,  "still connected"));
                    return true;
                }
                if (Connected) this.Close();
                _connection = connection;
            }
            return Connect();
        }

        /// <summary>
        /// Opens the stored connection unless it is already Open. It returns false only on a
        /// DbException, which also drops the connection, so a new one must then be supplied. With
        /// no stored connection it returns true without doing anything.
        /// </summary>
        public bool Connect()
        {
            try
            {
                if (_connection != null)
                {
                    if (_connection.State != ConnectionState.Open)
                    {
                        if (_connection.State == ConnectionState.Broken) Close();
                        _connection.Open();
                        NewMessage(this,new MessageEventArgs(Level.Info, Connected ? "connected" : "not connected"));
                    }
                }
            }
            catch (DbException ex)
            {
                NewMessage(this, new MessageEventArgs(Level.Exception,  "Error on open connection ->" + ex.Message));
                _connection = null;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Closes only while Connected is true. A DbException is reported, not thrown, and the
        /// connection object is kept for a later Connect.
        /// </summary>
        public void Close()
        {
            if (Connected)
            {
                try
                {
                    _connection.Close();
                    NewMessage(this, new MessageEventArgs(Level.Info,  "connection closed"));
                }
                catch (DbException ex)
                {
                    NewMessage(this, new MessageEventArgs(Level.Exception,  "Error on closing connection -> " + ex.Message));
                }
            }
        }

        /// <summary>
        /// Unlike Close, this also forgets the connection, so Connect or SetConnection must supply
        /// a new one before further use.
        /// </summary>
        public void ReleaseConnection()
        {
            Close();
            _connection = null;
        }

        /// <summary>
        /// Refetches the schema on every call and answers from it, then stores it as the cache. If
        /// the fetch fails, the cache becomes null and the answer is the earlier cached check for
        /// the same table name, or false.
        /// </summary>
        public bool ColumnExists(string tableName, string columnName)
        {
            bool exists = false;

            if (_lastRequestedTable != null && _lastRequestedTable.TableName.Equals(tableName))
            {
                exists = _lastRequestedTable.Columns.Contains(columnName);
            }

            _lastRequestedTable = GetTableSchema(tableName);

            if (_lastRequestedTable != null)
            {
                exists = _lastRequestedTable.Columns.Contains(columnName);
            }
            return exists;
        }

        /// <summary>
        /// The always-false condition returns no rows, but DataTable.Load still creates the columns
        /// from the reader, so only the schema comes back. Example: "T" runs "SELECT  *  FROM T
        /// WHERE  0 = 1".
        /// </summary>
        public DataTable GetTableSchema(string tableName)
        {
            return GetTable(tableName, " 0 = 1");
        }

        private DataTable GetTable(string tableName, string whereConstraint)
        {
            return GetTable(tableName, new List<string>(), whereConstraint);
        }

        /// <summary>
        /// Uses the dialect-free SELECT builder, so there is no row limit and columns are not
        /// qualified. Returns an empty table when no connection can be opened and null on a
        /// DbException.
        /// </summary>
        private DataTable GetTable(string tableName, List<string> selectColumnList, string whereConstraint)
        {
            string selectString = SqlStmtBuilder.BuildSelectionString(tableName, selectColumnList, whereConstraint);
            DataTable dt = new DataTable(tableName);
            try
            {
                if (!Connected)
                {
                    Connect();
                }
                if (Connected)
                {
                    using (DbCommand cmd = _connection.CreateCommand())
                    {
                        cmd.CommandText = selectString;
                        NewMessage(this, new MessageEventArgs(Level.Info, selectString));
                        var dr = cmd.ExecuteReader();
                        // The table keeps the name passed in, which ColumnExists compares against
                        // on its next call.
                        dt.Load(dr);
                        dr.Close();
                    }
                }
            }
            catch (DbException ex)
            {
                NewMessage(this, new MessageEventArgs(Level.Exception, "Error on selecting data -> " + ex.Message));
                dt = null;
            }
            return dt;
        }

        /// <summary>
        /// Builds the SELECT in the logical dialect, so topRowsCount becomes LIMIT, ROWNUM or TOP.
        /// orderConstraint is appended verbatim and must contain ORDER BY itself. Neither
        /// constraint may be null; pass empty strings to omit them.
        /// </summary>
        public DataTable GetTableExcerpt(string dbName, string tableName, List<string> selectColumnList, int topRowsCount, string whereConstraint, string orderConstraint)
        {
            string selectString = SqlStmtBuilder.BuildSelectionString(this.DbProviderLogical, dbName, tableName, selectColumnList, topRowsCount, whereConstraint, orderConstraint);
            DataTable dt = new DataTable(tableName);
            try
            {
                if (!Connected)
                {
                    Connect();
                }
                if (Connected)
                {
                    using (DbCommand cmd = _connection.CreateCommand())
                    {
                        cmd.CommandText = selectString;
                        NewMessage(this, new MessageEventArgs(Level.Info, selectString));
                        var dr = cmd.ExecuteReader();
                        dt.Load(dr);
                        dr.Close();
                    }
                }
            }
            catch (DbException ex)
            {
                NewMessage(this, new MessageEventArgs(Level.Exception, "Error on selecting data -> " + ex.Message));
                dt = null;
            }
            return dt;
        }

        /// <summary>
        /// Runs a caller-built SELECT as given, with no dialect handling. The statement is logged
        /// only when useMessage is true.
        /// </summary>
        public DataTable GetTableExcerpt(string selectString, string tableName, bool useMessage = false)
        {
            DataTable dt = new DataTable(tableName);
            try
            {
                if (!Connected)
                {
                    Connect();
                }
                if (Connected)
                {
                    using (DbCommand cmd = _connection.CreateCommand())
                    {
                        cmd.CommandText = selectString;
                        if (useMessage) NewMessage(this, new MessageEventArgs(Level.Info, selectString));
                        var dr = cmd.ExecuteReader();
                        dt.Load(dr);
                        dr.Close();
                    }
                }
            }
            catch (DbException ex)
            {
                NewMessage(this, new MessageEventArgs(Level.Exception, "Error on selecting data -> " + ex.Message));
                dt = null;
            }
            return dt;
        }

        /// <summary>
        /// Adds a nullable numeric column whose SQL type follows columnType. It fails without
        /// touching the database when the dialect has no ALTER form.
        /// </summary>
        public bool CreateColumn(string tableName, string columnName, string columnType)
        {
            String sqlCommand = SqlStmtBuilder.BuildStmtAddNumericalColumn(DbProviderLogical, tableName, columnName, columnType, true);
            if (sqlCommand == string.Empty) return false;
            int ret = ExecNoQuery(sqlCommand, true);
            return ret >= 0;
        }

        /// <summary>
        /// Update one row.
        /// </summary>
        public bool UpdateRow(string tableName, List<IDataTableCellItem> updateColumnNameUpdateValue, string identColumn, string identValue)
        {
            // The builder returns an empty string when nothing is to be set, and that is reported
            // as failure before any SQL runs.
            string st = SqlStmtBuilder.BuildStmtUpdateValues(DbProviderLogical, tableName, updateColumnNameUpdateValue, identColumn, identValue);
            if (st == string.Empty) return false;
            int retValue = ExecNoQuery(st,true);
            return retValue >= 0;
        }

        /// <summary>
        /// Like UpdateRow, but matches any of identValues through an OR chain. Each value is placed
        /// in the SQL verbatim, so string keys must carry their own quotes.
        /// </summary>
        internal bool UpdateRows(string tableName, List<IDataTableCellItem> updateColumnNameUpdateValue, string identColumn, List<string> identValues)
        {
            string st = SqlStmtBuilder.BuildStmtUpdateValues(DbProviderLogical, tableName, updateColumnNameUpdateValue, identColumn, identValues);
            if (st == string.Empty) return false;
            int retValue = ExecNoQuery(st, true);
            return retValue >= 0;
        }

        /// <summary>
        /// Sets columnName to NULL in every row, since the statement has no WHERE clause.
        /// </summary>
        internal bool UpdateFullRowToNull(string tableName, string columnName)
        {
            string updateValue = "null";
            string st = SqlStmtBuilder.BuildStmtUpdate(DbProviderLogical, tableName, columnName, updateValue);
            if (st == string.Empty) return false;
            int retValue = ExecNoQuery(st, true);
            return retValue >= 0;
        }

        /// <summary>
        /// Deletes rows whose columnName equals identValue and then reports the count, which is -1
        /// when execution failed.
        /// </summary>
        internal bool DeleteRows(string tableName, string columnName, string identValue)
        {
            string st = SqlStmtBuilder.BuildStmtDelete(DbProviderLogical, tableName, columnName, identValue);
            if (st == string.Empty) return false;
            int retValue = ExecNoQuery(st, true);
            NewMessage(this, new MessageEventArgs(Level.Info, string.Format("{0} Rows effected", retValue)));
            return retValue >= 0; 
        }

        public bool DeleteRow(string tableName, string identColumn, string identValue)
        {
            string st = SqlStmtBuilder.BuildStmtDelete(DbProviderLogical, tableName, identColumn, identValue);
            if (st == string.Empty) return false;
            int retValue = ExecNoQuery(st, true);
            NewMessage(this, new MessageEventArgs(Level.Info, string.Format("{0} Rows effected", retValue)));
            return retValue >= 0;
        }

        /// <summary>
        /// With an empty identValues list, the WHERE keyword is left without a condition.
        /// </summary>
        internal bool DeleteRows(string tableName, string identColumn, List<string>  identValues)
        {
            string st = SqlStmtBuilder.BuildStmtDelete(DbProviderLogical, tableName, identColumn, identValues);
            if (st == string.Empty) return false;
            int retValue = ExecNoQuery(st, true);
            NewMessage(this, new MessageEventArgs(Level.Info, string.Format("{0} Rows effected", retValue)));
            return retValue >= 0;
        }

        //ExecuteCommand
        public int ExecNoQuery(string sqlCommand, bool useTransaction)
        {
            // Returns the affected row count clamped to zero or more, -1 when the connection
            // cannot be reopened or a DbException occurs, and 0 when no connection is stored.
            int returnvalue = 0;
            if (_connection != null)
            {
                if (!Connected && !Connect())
                {
                    return -1;
                }

                using (DbCommand cmd = _connection.CreateCommand())
                {
                    if (useTransaction)
                    {
                        // Each transactional call begins its own transaction and commits or rolls
                        // it back within the same call.
                        _transaction = _connection.BeginTransaction();
                        cmd.Transaction = _transaction;
                    }

                    cmd.CommandText = sqlCommand;

                    try
                    {
                        returnvalue = cmd.ExecuteNonQuery();
                        _LastTimeStampQueryGotExecuted = DateTime.Now;
                        if (useTransaction)
                        {
                            this.TransactionCommit();
                        }
                        // ExecuteNonQuery reports -1 for statements whose rows are not counted,
                        // such as DDL. Clamping keeps an ALTER TABLE from being taken as failure
                        // by callers that test for >= 0.
                        if (returnvalue < 0) returnvalue = 0;
                        NewMessage(this, new MessageEventArgs(Level.Info,
                          String.Format("success in execution the query -  {0}... ", cmd.CommandText.Substring(0, Math.Min(45, cmd.CommandText.Length)))));
                    }
                    catch (DbException ex)
                    {
                        // A failing statement is rolled back before the error is reported, so a
                        // partial change is not kept.
                        if (useTransaction)
                        {
                            this.TransactionRollBack();
                        }
                        NewMessage(this, new MessageEventArgs(Level.Exception,  "Error on executing command - " + ex.Message));
                        returnvalue = -1;
                    }
                }
            }
            return returnvalue;
        }

        /// <summary>
        /// True once any transactional ExecNoQuery has run, because _transaction is never reset.
        /// </summary>
        public bool IsTransaction
        {
            get
            {
                return _transaction != null;
            }
        }
        public void TransactionCommit()
        {
            if (_transaction != null)
            {
                _transaction.Commit();
            }
        }

        public void TransactionRollBack()
        {
            if (_transaction != null)
            {
                _transaction.Rollback();
            }
        }

        /// <summary>
        /// Runs "SELECT count(*) as CNT  FROM T" and reads CNT from the single result row. Returns
        /// 0 when no connection can be opened or on a DbException.
        /// </summary>
        internal int GetTableRowCount(string tableName)
        {
            List<string> selList = new List<string>();
            selList.Add("count(*) as CNT");
            string selectString = SqlStmtBuilder.BuildSelectionString(tableName, selList, "");

            int result = 0;
            DataTable dt = new DataTable(tableName);
            try
            {
                if (!Connected)
                {
                    Connect();
                }
                if (Connected)
                {
                    using (DbCommand cmd = _connection.CreateCommand())
                    {
                        cmd.CommandText = selectString;
                        var dr = cmd.ExecuteReader();
                        dt.Load(dr);
                        dr.Close();
                        result = Convert.ToInt32(dt.Rows[0]["CNT"]);
                        NewMessage(this, new MessageEventArgs(Level.Info, string.Format("{0} number rows",result)));
                    }
                }
            }
            catch (DbException ex)
            {
                NewMessage(this, new MessageEventArgs(Level.Exception, ("Exception on row count -> " + ex.Message)));
                dt = null;
            }
            return result;
        }
    }
}
