using qualelia.DBSyncPlugin.Plugin.DB_UTILS;
using qualelia.DBSyncPlugin.Utility;
using qualelia.Logging;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;

namespace qualelia.DBSyncPlugin
{
    /// <summary>
    /// reference validation as stand alone - either as configuration part in GUI or as job task
    /// </summary>
    public class DBSyncPluginRunner : IDisposable
    {
        /// <summary>
        /// Initialize if called from GUI
        /// </summary>
        /// <param name="data"></param>
        /// <param name="logger"></param>
        /// <returns></returns>
        public string Initialize(IDBSyncPluginData data, Logger logger)
        {
            _logger = logger;
            _doLogging = false; // turns off logging for the inizialization in the callback method Rcpt_NewMessage
            this.createInternalUncLogin(data);

            // turn off messaging because we output gui messages directly on start - leave the directly output commands
            ProgressReportMessage += Rcpt_NewMessage;
            ProgressReportMessage(this, new MessageEventArgs(Level.Info, PluginDataSerializer.GetPluginSyncData(data)));

            // 2025-05-29
            // now the connection to SQL server db is stored in the plugin's data class - and will be setup in the rcpt_Message method
            // in itself only the db connection characteristics are stored.
            _connection = new PluginDBConnection();
            // message handler again
            _connection.NewMessage += new EventHandler<MessageEventArgs>(this.Rcpt_NewMessage);

            _connection.SetConnection(data.DbProvider, data.DbName, PluginWorker.Connection(data));
            // check connection -> abort plugin if not connected ...
            if (!_connection.Connected)
            {
                string messageOut = "";
                int cncnt = 0;
                _msgStack.ForEach(msg => { messageOut += String.Format("{0}: {1}; ", cncnt++, msg.GetMessage()); });
                _msgStack.Clear();

                return "invalid connection -> " + messageOut;
            }

            // collect data for processsing ... (cross check indextables and deletion of invalid references)
            _indexTablesAndDeleteNonExistingFileReferences = new List<Tuple<string, bool>>();
            // ... store the configured table name and the delete flag in the list
            if (string.IsNullOrEmpty(data.DbTblName))
            {
                string messageOut = "";
                int cnt = 0;
                _msgStack.ForEach(msg => { messageOut += String.Format("{0}: {1}; ", cnt++, msg.GetMessage()); });
                _msgStack.Clear();

                return "index table configured -> " + messageOut;
            }
            _indexTablesAndDeleteNonExistingFileReferences.Add(new Tuple<string, bool>(data.DbTblName, data.DeleteInvalidReferences));

            _msgStack.Clear();
            return "";
        }

        public string RunFileReferenceValidation(string datfile, IDBSyncPluginData data)
        {
            FileValidationHandler fileValidation = new FileValidationHandler();
            this.createInternalUncLogin(data);
            _doLogging = true;
            string databaseName = data.DbName;

            // message loop in file validation handler
            fileValidation.NewMessage += this.Rcpt_NewMessage;

            // deFile table columns - for sure for filereferences
            // the file columns depend on fullpath FileName and FileId ...
            DbProviderEnum databaseProvider = _connection.DbProviderLogical;
            _indexFileColumns = DBUtils.GetQualeliaColumns(databaseProvider);

            // message to dc-master log - short summary about processstep startet
            ProgressReportMessage(this, new MessageEventArgs(Level.Info, PluginDataSerializer.GetPluginSyncData(data)));

            // loop for index tables available in the database
            float delta = 1.0f / _indexTablesAndDeleteNonExistingFileReferences.Count;
            int progressValue = 0;
            int processedRowsSum = 0;

            foreach (Tuple<string, bool> indexTableItem in _indexTablesAndDeleteNonExistingFileReferences)
            {
                string qualeliaTableName = indexTableItem.Item1;
                ProgressReportMessage(this, new MessageEventArgs(Level.Info, string.Format("{0}: {1} % ", data.Name, (int)(100 * progressValue * delta))));

                if (string.IsNullOrEmpty(qualeliaTableName))
                {
                    ProgressReportMessage(this, new MessageEventArgs(Level.Info, string.Format("{0}: go to next table", data.Name)));
                    continue;
                }
                // plugin config
                bool runloop = true;
                bool bUseDirectoryReplace = data.UseDirectoryReplacement && !string.IsNullOrEmpty(data.DirectoryOriginal);

                List<Tuple<int, bool>> lstRows = new List<Tuple<int, bool>>();
                bool deleteInvalidReferencesFromIndexTable = indexTableItem.Item2;

                // // open db connection (if available ...)
                if (!_connection.Connected)
                {
                    _connection.Connect();
                }

                // // // verify table model
                if (_connection.Connected)
                {
                    bool columnsAvailableForValidation = true;
                    // addition to verify table model ... to avoid errors if the table changed (customized database model)
                    foreach (string column in _indexFileColumns)
                    {
                        columnsAvailableForValidation &= _connection.ColumnExists(qualeliaTableName, column);
                    }
                    if (!columnsAvailableForValidation)
                    {
                        ProgressReportMessage(this, new MessageEventArgs(Level.Exception, string.Format("{0}: missing column in ibatable {1}; expected: {2} ", data.Name, qualeliaTableName, DBUtils.SelectColumns(_indexFileColumns))));
                        CloseOpenItemsOnFunctionEscape();
                        return "abborted synchronization - check database model";
                    }

                    // // add a new column if not exist [ DBUtils.qualeliaColumnNameAvailable ] ... else reset status to null
                    if (!_connection.ColumnExists(qualeliaTableName, DBUtils.GetQualeliaColumnNameAvailable()))
                    {
                        if (!_connection.CreateColumn(qualeliaTableName, DBUtils.GetQualeliaColumnNameAvailable(), "System.Int32"))
                        {
                            ProgressReportMessage(this, new MessageEventArgs(Level.Exception, string.Format("{0}: could not create column {1} in ibatable {2}", data.Name, DBUtils.GetQualeliaColumnNameAvailable(), qualeliaTableName)));
                            CloseOpenItemsOnFunctionEscape();
                            return "abborted validation - check database user rights";
                        }
                        ProgressReportMessage(this, new MessageEventArgs(Level.Info, string.Format("{0}: - created column {1} in ibatable {2}", data.Name, DBUtils.GetQualeliaColumnNameAvailable(), qualeliaTableName)));
                    }
                    else
                    {
                        if (!_connection.UpdateFullRowToNull(qualeliaTableName, DBUtils.GetQualeliaColumnNameAvailable()))
                        {
                            ProgressReportMessage(this, new MessageEventArgs(Level.Exception, string.Format("{0}: could not update column {1} in ibatable {2}", data.Name, DBUtils.GetQualeliaColumnNameAvailable(), qualeliaTableName)));
                            CloseOpenItemsOnFunctionEscape();
                            return "abborted validation - check database user rights";
                        }
                        ProgressReportMessage(this, new MessageEventArgs(Level.Info, string.Format("{0}: - updated column {1} in ibatable {2}", data.Name, DBUtils.GetQualeliaColumnNameAvailable(), qualeliaTableName)));
                    }

                    int tableRowCount = _connection.GetTableRowCount(qualeliaTableName);
                    string filterConstraint = DBUtils.GetQualeliaColumnNameAvailable() + " is null ";
                    string sqlStmt = SqlStmtBuilder.BuildSelectionString(_connection.DbProviderLogical, databaseName, qualeliaTableName, _indexFileColumns, maxRowsTopCount, filterConstraint);

                    processedRowsSum = 0;
                    /// runloop for rows of index table with maxRowsTopCount

                    DataTable dtInput = new DataTable();
                    DateTime lastProcessedItemTimestamp = new DateTime();
                    while (runloop || dtInput.Rows.Count == maxRowsTopCount)
                    {
                        dtInput = _connection.GetTableExcerpt(sqlStmt, qualeliaTableName, false);
                        if (dtInput == null)
                        {
                            ProgressReportMessage(this, new MessageEventArgs(Level.Exception, string.Format("{0}: failed to select table excerpt from ibatable {1}", data.Name, qualeliaTableName)));
                            CloseOpenItemsOnFunctionEscape();
                            return "abborted validation - database select error";
                        }
                        ProgressReportMessage(this, new MessageEventArgs(Level.Info, string.Format("progress next {0} rows", dtInput.Rows.Count)));

                        /// loop for rows of index table with maxRowsTopCount
                        for (int row = 0; row < dtInput.Rows.Count; row++)
                        {
                            // // get colum data from index table  = COL_INDEX_TBL_FILENAME_COLUMN, COL_INDEX_TBL_KEY_COLUMN
                            string fileFullPath = dtInput.Rows[row][DBUtils.GetQualeliaColumnNameFileName(databaseProvider)].ToString();
                            int fileId = Convert.ToInt32(dtInput.Rows[row][DBUtils.GetQualeliaColumnNameFileId(databaseProvider)]);
                            lastProcessedItemTimestamp = Convert.ToDateTime(dtInput.Rows[row][DBUtils.GetQualeliaColumnNameTimeStamp(databaseProvider)]);

                            // // // UNC login and minimal util
                            string valFileName = fileFullPath;
                            if (bUseDirectoryReplace)
                            {
                                valFileName = CheckForFileNameReplacement(fileFullPath, data.DirectoryOriginal, data.DirectoryReplace);
                            }
                            bool bValidFile = fileValidation.FileValid(valFileName, _uncLogin, true);
                            lstRows.Add(new Tuple<int, bool>(fileId, bValidFile));
                        }

                        // // pack a full row list to identified rows with status completly ok ... id's to update row with flag settlable
                        // // row with id as valid file
                        List<string> validFilesDeFileId = lstRows.Where(fx => fx.Item2).Select(fid => fid.Item1.ToString()).ToList();
                        // // // update output table with flag set - default filevalidation
                        IDataTableCellItem tableCellItem = new DataTableCellItem(DBUtils.GetQualeliaColumnNameAvailable(), "1", typeof(int));
                        // update for good ones .. status 1
                        if (validFilesDeFileId.Count > 0)
                        {
                            if (!_connection.UpdateRows(qualeliaTableName, new List<IDataTableCellItem>() { tableCellItem }, DBUtils.GetQualeliaColumnNameFileId(databaseProvider), validFilesDeFileId))
                            {
                                int progressPercVal = tableRowCount > 0 ? (int)(100 * processedRowsSum / tableRowCount * delta) : 0;
                                int totalCompletePerc = ((int)(100 * progressValue * delta)) + progressPercVal;
                                string msg = "last processed Timestamp: " + lastProcessedItemTimestamp.ToString() + " error on table update -  " + DBUtils.SelectColumns(validFilesDeFileId);
                                ProgressReportMessage(this, new MessageEventArgs(Level.Exception, string.Format("{0}: {1} % - {2}", data.Name, totalCompletePerc, msg)));
                                CloseOpenItemsOnFunctionEscape();
                                return "abborted validation - database update error";
                            }
                        }

                        // // row with id as invalid file
                        List<string> invalidFilesDeFileId = lstRows.Where(fx => !fx.Item2).Select(fid => fid.Item1.ToString()).ToList();
                        // update for bad ones .. status 0
                        tableCellItem.Value = "0";
                        if (invalidFilesDeFileId.Count > 0)
                        {
                            if (!_connection.UpdateRows(qualeliaTableName, new List<IDataTableCellItem>() { tableCellItem }, DBUtils.GetQualeliaColumnNameFileId(databaseProvider), invalidFilesDeFileId))
                            {
                                int progressPercVal = tableRowCount > 0 ? (int)(100 * processedRowsSum / tableRowCount * delta) : 0;
                                int totalCompletePerc = ((int)(100 * progressValue * delta)) + progressPercVal;
                                string msg = "last processed Timestamp: " + lastProcessedItemTimestamp.ToString() + " error on table update -  " + DBUtils.SelectColumns(invalidFilesDeFileId);
                                ProgressReportMessage(this, new MessageEventArgs(Level.Exception, string.Format("{0}: {1} % - {2}", data.Name, totalCompletePerc, msg)));
                                CloseOpenItemsOnFunctionEscape();
                                return "abborted validation - database update error";
                            }
                        }

                        // // clear list and set run loop to maxtopcount condition
                        processedRowsSum += dtInput.Rows.Count;
                        int rowsPercentVal = tableRowCount > 0 ? (int)(100 * processedRowsSum / tableRowCount * delta) : 0;
                        int outputPercVal = ((int)(100 * progressValue * delta)) + rowsPercentVal;
                        string msgWhat = string.Format("last processed Timestamp: {0}; processed Rows: {1} / {2}", lastProcessedItemTimestamp.ToString(), processedRowsSum, tableRowCount);
                        ProgressReportMessage(this, new MessageEventArgs(Level.Info, string.Format("{0}: {1} % - {2}", data.Name, outputPercVal, msgWhat)));

                        runloop = false; // initial run of the loop !
                        lstRows.Clear();
                    }

                    // delete rows from deFile which is not references in files
                    if (deleteInvalidReferencesFromIndexTable)
                    {
                        if (!_connection.DeleteRows(qualeliaTableName, DBUtils.GetQualeliaColumnNameAvailable(), "0"))
                        {
                            string msg = "error on deleting file from table - " + qualeliaTableName;
                            ProgressReportMessage(this, new MessageEventArgs(Level.Info, string.Format("{0}: {1}", data.Name, msg)));
                        }
                    }
                }
                // delta in index table - progress
                progressValue++;
            }

            // close connection if not already closed ... to DB
            CloseOpenItemsOnFunctionEscape();
            return string.Empty;
        }

        #region private members

        private void CloseOpenItemsOnFunctionEscape()
        {
            try
            {
                if (_connection != null)
                {
                    _connection.Close();
                }
                _msgStack.Clear();
            }
            catch
            {
                // catch possible exception on closing
            }
        }

        // use of login data for access to server with unsufficient rights
        private void createInternalUncLogin(IDBSyncPluginData data)
        {
            if (!string.IsNullOrEmpty(data.UNCLogin))
            {
                this._uncLogin = new UNCLogin();
                this._uncLogin.Username = data.UNCLogin;
                this._uncLogin.Password = data.UNCPass;
            }
            else
            {
                this._uncLogin = null;
            }
        }

        /// <summary>
        /// validation path to server must follow a mapped drive with absolute path to the directory
        /// to change drive "h:\dircetory" from an orginal "\\someserver\directory" to the corresponding UNC path 
        /// </summary>
        /// <param name="fName"></param>
        /// <param name="toBeReplaced"></param>
        /// <param name="replaceBy"></param>
        /// <returns></returns>
        private string CheckForFileNameReplacement(string fName, string toBeReplaced, string replaceBy)
        {
            if (string.IsNullOrEmpty(replaceBy)) { return fName; }
            if (string.IsNullOrEmpty(toBeReplaced)) { return fName; }

            List<string> lstFilePath = Path.GetDirectoryName(fName.ToLower()).Split('\\', '/').ToList();
            List<string> lstReplFileDir = toBeReplaced.ToLower().Split('\\').ToList();

            string replFileDir = "";
            if (fName.ToLower().StartsWith(toBeReplaced.ToLower()))
            {
                for (int i = 0; i < lstReplFileDir.Count; i++)
                {
                    if (string.IsNullOrEmpty(lstReplFileDir[i]) && i == lstReplFileDir.Count - 1)
                    {
                        // a trailing separator leaves the loop
                        break;
                    }

                    if (i < lstFilePath.Count && lstFilePath[i].Equals(lstReplFileDir[i]))
                    {
                        replFileDir += lstReplFileDir[i] + "\\";
                    }
                    else
                    {
                        // leaves the loop
                        break;
                    }
                }
            }
            else
            {
                return fName;
            }

            string fileReplacement = fName.Remove(0, replFileDir.Length);
            if (!replaceBy.EndsWith("\\"))
            {
                replaceBy = replaceBy + "\\";
            }
            return replaceBy + fileReplacement;
        }

        private void Rcpt_NewMessage(object sender, MessageEventArgs msgO)
        {
            if (_doLogging)
            {
                this.LogMessage(msgO);
                return;
            }
            _msgStack.Add(msgO);
        }

        private void LogMessage(MessageEventArgs msgO)
        {
            if (msgO.Level != Level.Exception && msgO.Level != Level.Warning && msgO.Level != Level.Info)
            {
                return;
            }
            string msg = msgO.GetMessage();
            if (_lastMsg != msg)
            {
                _logger.Log(msgO.Level, msg);
                _lastMsg = msg;
            }
        }

        #endregion

        #region IDisposable

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this); // only released members 
        }

        private void Dispose(bool disposing)
        {
            if (!this._disposed)
            {
                if (disposing)
                {
                    this.CloseDBConnection();
                }
            }
            this._disposed = true;
        }

        private void CloseDBConnection()
        {
            if (_connection != null)
            {
                try
                {
                    _connection.Close();
                    _connection = null;
                }
                catch
                {
                    _connection = null;
                }
            }
        }

        ~DBSyncPluginRunner()
        {
            Dispose(false);
        }

        #endregion

        #region private classes

        internal class UNCLogin : ILoginData
        {
            #region properties

            public string Username { get; set; }

            public string Password { get; set; }

            #endregion
        }


        #endregion

        #region private fields

        private int maxRowsTopCount = 100;

        /// <summary>
        /// the event for messaging - GUI or dc-master processing log
        /// </summary>
        private event EventHandler<MessageEventArgs> ProgressReportMessage = delegate { };

        // columns of the index table used for the file validation
        private List<string> _indexFileColumns = new List<string>();

        // db connection for fetching data
        private PluginDBConnection _connection;

        // property _indexTablesAndDeleteNonExistingFileReferences
        private List<Tuple<string, bool>> _indexTablesAndDeleteNonExistingFileReferences;

        // logger for the plugin ... job summary in dc-master
        private qualelia.Logging.Logger _logger;
        private string _lastMsg = string.Empty;
        private bool _doLogging; // to control if the logger is already initialized ...
        private bool _disposed;

        private UNCLogin _uncLogin;

        // stack to collect the job summary ...
        private readonly List<MessageEventArgs> _msgStack = new List<MessageEventArgs>();
        #endregion

    }
}
