/*
 * Runs one database-sync plugin task inside a host that drives it through OnStart, ExecuteTask,
 * OnApply and OnStop. OnStart opens a per-task file logger and creates a DBSyncPluginRunner, and
 * ExecuteTask passes each call to that runner's file reference validation. New task data from
 * OnApply is held back and only swapped in at the start of the next ExecuteTask. Every step writes
 * its result to one shared error string, where empty means success, and GetLastError returns it.
 * The static helpers build an unopened provider-specific DbConnection from the task settings and
 * test it.
 */
using System;
using qualelia.Logging;
using qualelia.Logging.Loggers;
using qualelia.Plugins;
using System.Data.SqlClient;
using System.IO;
using System.Data.OleDb;
using System.Data.Odbc;
using System.Data.Common;
using qualelia.Utility;
using qualelia.DBSyncPlugin.Properties;
using System.Reflection;

namespace qualelia.DBSyncPlugin
{
    internal class PluginWorker : IPluginTaskWorker
    {
        /// <summary>
        /// Task settings currently in use; replaced only at the start of ExecuteTask when a staged
        /// task is pending.
        /// </summary>
        PluginTask m_data;
        /// <summary>
        /// Task staged by OnApply; null means nothing is pending.
        /// </summary>
        PluginTask m_dataToApply;

        /// <summary>
        /// True only after OnStart opened the logger and the runner's Initialize returned an empty
        /// error; ExecuteTask throws while it is false.
        /// </summary>
        bool m_started;

        DBSyncPluginRunner m_runner;

        FileLogger m_logger;

        IJobData m_parentJobData;

        /// <summary>
        /// Last error text; an empty string means the last step succeeded, and the boolean results
        /// are derived from that.
        /// </summary>
        string m_error;

        /// <summary>
        /// Set and read only through the Created and TimesCalled properties.
        /// </summary>
        DateTime m_created;
        int m_timesCalled;

        public PluginWorker(PluginTask data)
        {
            m_data = data;
            m_dataToApply = null;
            m_error = "";
            m_started = false;
            m_parentJobData = null;
        }

        /// <summary>
        /// Throws for a path ending in lowercase ".dat", so "C:\in\a.dat" throws while
        /// "C:\in\a.DAT", null or empty pass on to the runner. It also throws if OnStart has not
        /// succeeded. Runner exceptions are caught into m_error, so the method returns false rather
        /// than throwing for validation failures.
        /// </summary>
        public bool ExecuteTask(string datFile)
        {
            if (!string.IsNullOrEmpty(datFile) && datFile.EndsWith(".dat"))
            {
                throw new Exception(string.Format("dat file based processing not supported - Argument:{0} - use scheduled job please", datFile));
            }
            
            if (!m_started)
            {
                throw new Exception("Plugin not started");
            }
                        
            // The pending task is cleared before Initialize runs, so a failed re-initialization is
            // not retried on the next call, and m_data already holds the new task.
            if(m_dataToApply != null)
            {
                m_data = m_dataToApply;
                m_dataToApply = null;
                m_error = m_runner.Initialize(m_data, m_logger);
                if (!string.IsNullOrEmpty(m_error))
                {
                    return false;
                }
            }
            
            try
            {
                // The runner reports failure as a non-empty string; an empty or null result makes
                // this call return true.
                m_error = m_runner.RunFileReferenceValidation(datFile, m_data);
            }
            catch (Exception e)
            {
                m_error = e.Message;
            }

            return string.IsNullOrEmpty(m_error);
        }

        /// <summary>
        /// Builds the log path from the table name and task GUID. For example, DbTblName "Orders"
        /// gives "DBSyncPlugin_Orders_&lt;guid&gt;.txt", and an empty name gives
        /// "DBSyncPlugin_&lt;guid&gt;.txt". Any failure while setting up the logger returns false
        /// with a message, and no runner is created. After the logger is open, a new runner is
        /// initialized with the current task.
        /// </summary>
        public bool OnStart()
        {
            try
            {
                // Logs go to a fixed subfolder of the machine-wide application data folder, which
                // is created on first use.
                string logDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), @"qualelia\qualeliaDatCoordinator\Log");
                if (!Directory.Exists(logDir))
                    Directory.CreateDirectory(logDir);

                string taskName = string.IsNullOrEmpty(m_data.DbTblName) ? "" : "_"+m_data.DbTblName;
                string logFileBaseName = string.Format("DBSyncPlugin{0}_{1}",taskName, m_data.PluginTaskGuid);
                string logFile = Path.Combine(logDir, logFileBaseName + ".txt");
                
                // Calling OnStart again closes the earlier logger before the same file is backed
                // up and reopened.
                if (m_logger != null && m_logger.IsOpen)
                    m_logger.Close();
                // The existing log file is handed to FileBackup before the new logger opens the
                // same path.
                FileBackup.Backup(logFile, Path.GetDirectoryName(logFile), logFileBaseName, 1, 10);

                // All settings are applied before Open so the logger starts with them.
                m_logger = (FileLogger)Logger.CreateFileLogger(logFile, "{ts}\t{ln}\t{msg}");
                m_logger.IsBufferingEnabled = false;
                m_logger.IsContextEnabled = true;
                m_logger.AutoFlushInterval = 1000;
                m_logger.BufferSize = 1000;
                m_logger.Level = Level.All;
                m_logger.MaximumArchiveFiles = 1;
                m_logger.MaximumZipFiles = 10;
                m_logger.MakeDailyArchive = true;
                // The header carries the three-part versions of this plugin assembly and the
                // host's entry assembly, for example "2.1.0".
                m_logger.DailyString = "DBSyncPlugin v" + Assembly.GetExecutingAssembly().GetName().Version.ToString(3) + " - qualeliaDatCoordinator v" + Assembly.GetEntryAssembly().GetName().Version.ToString(3) + "\r\n";
                m_logger.Open();

                m_logger.Log(m_logger.DailyString);
                
            }
            catch (Exception e)
            {
                m_error = "Could not initialize logger for DBSyncPlugin: " + e.Message;
                m_started = false;
                return m_started;
            }
                        
            m_runner = new DBSyncPluginRunner();

            m_error = m_runner.Initialize(m_data, m_logger);
            
            // The worker counts as started only when Initialize returned an empty string;
            // otherwise its error is left for GetLastError.
            m_started = string.IsNullOrEmpty(m_error);
            return m_started;
        }

        /// <summary>
        /// Closes the logger, disposes the runner only if the start succeeded, and always ends in
        /// the stopped state with a result of true.
        /// </summary>
        public bool OnStop()
        {
            if (m_logger != null && m_logger.IsOpen)
            {
                m_logger.Close();
                m_logger = null;
            }
            
            if(m_started)
            {
                m_runner.Dispose();
                m_runner = null;                
            }
            m_started = false;
            return true;
        }

        public bool OnApply(IPluginTaskData newtask, IJobData newParentJob)
        {
            // The "as" cast gives null for any other task type, and null means nothing is pending,
            // so the current task stays in use.
            m_dataToApply = newtask as PluginTask;
            m_parentJobData = newParentJob;
            return true;
        }

        public string GetLastError()
        {
            return m_error;
        }


        public PluginTaskWorkerStatus GetWorkerStatus()
        {
            return new PluginTaskWorkerStatus() { started = m_started, extraData = null };
        }

        public int TimesCalled { get => m_timesCalled; set => m_timesCalled = value; }
        public DateTime Created { get => m_created; set => m_created = value; }
        /// <summary>
        /// Opens and immediately closes a connection. For an unknown provider, Connection returns
        /// null; using accepts null, but Conn.Open then throws inside the try, so the failure
        /// message is returned as well.
        /// </summary>
        public static string TestConnection(IDBSyncPluginData sdt)
        {
            using (DbConnection Conn = Connection(sdt))
            {
                try
                {
                    Conn.Open();
                    Conn.Close();
                }
                catch (Exception ex)
                {
                    return Resources.logUDTConnectFailed + ": " + ex.Message;
                }
            }
            return "success";
        }
        /// <summary>
        /// Builds but does not open the connection, and the caller owns and disposes it; returns
        /// null for any provider not listed.
        /// </summary>
        public static DbConnection Connection(IDBSyncPluginData udt)
        {
            switch (udt.DbProvider)
            {
                case DbProviderEnum.MsSql:
                    SqlConnection conn = new SqlConnection();
                    SqlConnectionStringBuilder sqlbuild = new SqlConnectionStringBuilder();

                    // Without a named server, DbServer is ignored and the local default instance
                    // is used.
                    if (udt.DbNamedServer)
                    {
                        sqlbuild.DataSource = udt.DbServer;
                    }
                    else
                    {
                        sqlbuild.DataSource = "(local)";
                    }

                    // With NT authentication, integrated security is used and the stored user name
                    // and password are left out.
                    if (udt.DbAuthenticateNT)
                    {
                        sqlbuild.IntegratedSecurity = true;
                    }
                    else
                    {
                        sqlbuild.UserID = udt.DbUserName;
                        sqlbuild.Password = udt.DbPass;
                    }
                    sqlbuild.InitialCatalog = udt.DbName;
                    // The 15-second connect timeout is set only for the SQL Server case.
                    sqlbuild.ConnectTimeout = 15;
                    conn.ConnectionString = sqlbuild.ConnectionString;

                    return conn;

                case DbProviderEnum.Oracle:
                    OleDbConnectionStringBuilder oBuild = new OleDbConnectionStringBuilder();
                    oBuild.Provider = "OraOLEDB.Oracle";
                    // For this provider DbName, not DbServer, is the data source.
                    oBuild.DataSource = udt.DbName;
                    oBuild["User Id"] = udt.DbUserName;
                    oBuild["Password"] = udt.DbPass;
                    return new OleDbConnection(oBuild.ConnectionString);

                case DbProviderEnum.Db2:

                    OleDbConnection db2Conn = new OleDbConnection();
                    OleDbConnectionStringBuilder db2build = new OleDbConnectionStringBuilder();

                    // DB2 is also reached through OLE DB, again with DbName as the data source.
                    db2build.Provider = "IBMDADB2.1";

                    db2build.DataSource = udt.DbName;
                    db2build["User ID"] = udt.DbUserName;
                    db2build["Password"] = udt.DbPass;

                    db2Conn.ConnectionString = db2build.ConnectionString;
                    return db2Conn;
                case DbProviderEnum.Odbc: //ODBC
                    OdbcConnectionStringBuilder odbcBuild = new OdbcConnectionStringBuilder();
                    // For ODBC, DbName is the DSN name; these three non-SQL-Server cases ignore
                    // DbServer and the NT authentication flag.
                    odbcBuild.Dsn = udt.DbName;
                    odbcBuild["Uid"] = udt.DbUserName;
                    odbcBuild["Pwd"] = udt.DbPass;
                    return new OdbcConnection(odbcBuild.ConnectionString);
                default:
                    break;
            }

            return null;
        }
    }
}
