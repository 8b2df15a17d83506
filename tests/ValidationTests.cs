/*
 * runs the plug-in end to end against two ODBC data sources. Each test builds a table whose rows
 * point at files in a fresh temp directory, where even ids have a file and odd ids don't, then
 * runs a saved task through HostProgram.Main or drives a worker directly, and reads the
 * FILE_REFERENCE_VALID marks back. CreateTable, Table and Marks query the database over plain
 * ODBC, without the plug-in, so the checks do not depend on the code under test. xUnit creates a
 * new instance for each test, so each test gets its own directory, which Dispose removes. The
 * tests need the DSNs, the dbsync login and the sql scripts copied next to the test assembly.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Odbc;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using qualelia.DBSyncHost;
using qualelia.DBSyncPlugin.Plugin.DB_UTILS;
using qualelia.Plugins;
using Xunit;

namespace qualelia.DBSyncPlugin.Tests
{
    /// <summary>
    /// runs of the plug-in on the MariaDB and PostgreSQL servers that stubs/setup.sh starts
    /// </summary>
    public class ValidationTests : IDisposable
    {
        /// <summary>
        /// ODBC data source names; CreateTable compares against MariaDB, so any other name gets the
        /// postgres script.
        /// </summary>
        private const string MariaDB = "DBSyncMariaDB";
        private const string Postgres = "DBSyncPostgres";

        // the files the rows point at: the file of each even id exists, of each odd id not
        private readonly string _files = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "dbsync-" + Guid.NewGuid())).FullName;

        /// <summary>
        /// removes the temp directory and every file the test created in it.
        /// </summary>
        public void Dispose()
        {
            Directory.Delete(_files, true);
        }

        /// <summary>
        /// opens with the fixed dbsync login; callers own the connection and dispose it.
        /// </summary>
        private static OdbcConnection Open(string dataSource)
        {
            OdbcConnection connection = new OdbcConnection("DSN=" + dataSource + ";Uid=dbsync;Pwd=dbsync");
            connection.Open();
            return connection;
        }

        /// <summary>
        /// creates the table afresh from stubs/sql with the rows 1..count, each row's file named by the function
        /// </summary>
        private void CreateTable(string dataSource, string table, int count, Func<int, string> fileName = null)
        {
            // the scripts sit in a sql folder beside the test assembly.
            string script = File.ReadAllText(Path.Combine(Path.GetDirectoryName(typeof(ValidationTests).Assembly.Location), "sql", dataSource == MariaDB ? "mariadb.sql" : "postgres.sql"));
            using (OdbcConnection connection = Open(dataSource))
            {
                // dropping first lets each test start from an empty table whatever earlier runs
                // left behind.
                new OdbcCommand("DROP TABLE IF EXISTS " + table, connection).ExecuteNonQuery();
                // the script creates a table named deFile, and Replace retargets every occurrence
                // of that name to table.
                new OdbcCommand(script.Replace("deFile", table), connection).ExecuteNonQuery();
                for (int id = 1; id <= count; id++)
                {
                    // ODBC uses positional ? markers, so the parameter names are ignored and only
                    // their order counts: id, file name, time.
                    OdbcCommand insert = new OdbcCommand("INSERT INTO " + table + " VALUES (?, ?, ?)", connection);
                    insert.Parameters.AddWithValue("id", id);
                    // without a function, the row of id 7 points at 7.dat in the temp directory.
                    insert.Parameters.AddWithValue("name", fileName?.Invoke(id) ?? Path.Combine(_files, id + ".dat"));
                    insert.Parameters.AddWithValue("time", new DateTime(2026, 1, 1).AddMinutes(id));
                    insert.ExecuteNonQuery();
                    // only even ids get a file, so a correct run marks even rows 1 and odd rows 0,
                    // as EvenFound expects.
                    if (id % 2 == 0)
                        File.WriteAllText(Path.Combine(_files, id + ".dat"), "");
                }
            }
        }

        private static DataTable Table(string dataSource, string table)
        {
            DataTable rows = new DataTable();
            using (OdbcConnection connection = Open(dataSource))
                new OdbcDataAdapter("SELECT * FROM " + table, connection).Fill(rows);
            return rows;
        }

        /// <summary>
        /// the mark FILE_REFERENCE_VALID of each row by its id
        /// </summary>
        private static Dictionary<int, object> Marks(string dataSource, string table)
        {
            // null stands for a row the plug-in has not marked; values are converted to int so the
            // dictionary compares equal to EvenFound whatever numeric type the driver returns.
            return Table(dataSource, table).Rows.Cast<DataRow>().ToDictionary(r => Convert.ToInt32(r["_FileId"]), r => r["FILE_REFERENCE_VALID"] is DBNull ? null : (object)Convert.ToInt32(r["FILE_REFERENCE_VALID"]));
        }

        private static Dictionary<int, object> EvenFound(int count)
        {
            // expected marks for rows 1 to count; for count 4 this is {1: 0, 2: 1, 3: 0, 4: 1}.
            return Enumerable.Range(1, count).ToDictionary(id => id, id => (object)(id % 2 == 0 ? 1 : 0));
        }

        private static PluginTask NewTask(string dataSource, string table = "deFile")
        {
            PluginTask task = PluginTests.NewTask();
            // starts from the plug-in's defaults and points the task at an ODBC DSN with the same
            // login that Open uses.
            task.DbProvider = DbProviderEnum.Odbc;
            task.DbName = dataSource;
            task.DbAuthenticateNT = false;
            task.DbUserName = "dbsync";
            task.DbPass = "dbsync";
            task.DbTblName = table;
            return task;
        }

        private static int RunInHost(PluginTask task)
        {
            // runs the task as a scheduled job would, saved to a file and passed to Main with the
            // run verb; the tests expect exit code 0 after a good run and 1 after a run that
            // stops.
            string file = Path.GetTempFileName();
            HostProgram.SaveTask(task, file);
            return HostProgram.Main(new[] { "run", file });
        }

        [Fact]
        public async Task ScheduledRunMarksEveryRowAndLogsOnMariaDB()
        {
            CreateTable(MariaDB, "deFile", 150);
            PluginTask task = NewTask(MariaDB);

            Assert.Equal(0, RunInHost(task));
            Assert.Equal(EvenFound(150), Marks(MariaDB, "deFile"));

            // creating the file of id 1 and running again turns its mark to 1, so rows that were
            // already marked are checked again.
            File.WriteAllText(Path.Combine(_files, "1.dat"), "");
            Assert.Equal(0, RunInHost(task));
            Assert.Equal(1, Marks(MariaDB, "deFile")[1]);

            // the log lies under the common application data folder and is named by table and task
            // guid.
            string log = File.ReadAllText(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), @"qualelia\qualeliaDatCoordinator\Log", "DBSyncPlugin_deFile_" + task.PluginTaskGuid + ".txt"));
            Assert.Contains("updated column FILE_REFERENCE_VALID in ibatable deFile", log);
            Assert.Contains("processed Rows: 150 / 150", log);

            // a full batch of marks that the database refuses ends the run instead of selecting the batch again and again
            using (OdbcConnection connection = Open(MariaDB))
            {
                // clearing the marks makes every row due again, and the check constraint makes the
                // database refuse any 0 mark; since all files are then deleted, every mark the run
                // writes is 0 and is refused.
                new OdbcCommand("UPDATE deFile SET FILE_REFERENCE_VALID = NULL", connection).ExecuteNonQuery();
                new OdbcCommand("ALTER TABLE deFile ADD CHECK (FILE_REFERENCE_VALID <> 0)", connection).ExecuteNonQuery();
            }
            Array.ForEach(Directory.GetFiles(_files), File.Delete);
            // the run goes on another thread with 60 seconds to finish; WhenAny returning the run
            // shows it ended rather than looping, and exit code 1 shows it reported the failure.
            Task<int> run = Task.Run(() => RunInHost(task));
            Assert.Same(run, await Task.WhenAny(run, Task.Delay(TimeSpan.FromSeconds(60))));
            Assert.Equal(1, await run);
        }

        [Fact]
        public void ScheduledRunCreatesTheColumnAndMarksRowsOnPostgreSQL()
        {
            // the script creates no mark column, so the run has to add it before marking.
            CreateTable(Postgres, "deFile", 4);

            Assert.Equal(0, RunInHost(NewTask(Postgres)));
            Assert.Equal(EvenFound(4), Marks(Postgres, "deFile"));
        }

        [Fact]
        public void DeletingInvalidReferencesKeepsTheRowsOfExistingFiles()
        {
            CreateTable(MariaDB, "deFile", 6);
            PluginTask task = NewTask(MariaDB);
            // rows whose files are missing are deleted instead of marked, so only the even ids
            // remain.
            task.DeleteInvalidReferences = true;

            Assert.Equal(0, RunInHost(task));
            Assert.Equal(new[] { 2, 4, 6 }, Marks(MariaDB, "deFile").Keys.OrderBy(id => id));
        }

        [Fact]
        public void FilesUnderTheOriginalDirectoryAreLookedForUnderItsReplacement()
        {
            // the paths use upper case while DirectoryOriginal is lower case, so the prefix must
            // match regardless of case.
            CreateTable(MariaDB, "deFile", 4, id => id == 3 ? @"H:\Archive3.dat" : @"H:\Archive\" + id + ".dat");
            PluginTask task = NewTask(MariaDB);
            task.UseDirectoryReplacement = true;
            task.DirectoryOriginal = @"h:\archive";
            task.DirectoryReplace = _files;

            Assert.Equal(0, RunInHost(task));
            Assert.Equal(EvenFound(4), Marks(MariaDB, "deFile"));

            // the same replacement for a UNC path, again differing only in case.
            CreateTable(MariaDB, "deFile", 4, id => @"\\Server\Archive\" + id + ".dat");
            task.DirectoryOriginal = @"\\server\archive";
            Assert.Equal(0, RunInHost(task));
            Assert.Equal(EvenFound(4), Marks(MariaDB, "deFile"));
        }

        [Fact]
        public void MissingDirectoryIsReconnectedWithTheUncLogin()
        {
            // share is never created, so the row's directory is missing, which makes the worker
            // try to reconnect with UNCLogin.
            string share = Path.Combine(_files, "share");
            CreateTable(MariaDB, "deFile", 1, id => Path.Combine(share, id + ".dat"));
            PluginTask task = NewTask(MariaDB);
            task.UNCLogin = "archive";
            task.UNCPass = "secret";
            List<string> reconnected = new List<string>();
            // records each directory and user the host is asked to reconnect; removing the handler
            // in finally keeps the static host clean for later tests.
            Action<string, string> reconnecting = (directory, user) => reconnected.Add(directory + " " + user);
            HostProgram.Host.Reconnecting += reconnecting;
            try
            {
                Assert.Equal(0, RunInHost(task));
            }
            finally
            {
                HostProgram.Host.Reconnecting -= reconnecting;
            }

            // exactly one reconnect, for the missing directory with the login name.
            Assert.Equal(new[] { share + " archive" }, reconnected);
            // the file still cannot be found after reconnecting, so the row is marked 0.
            Assert.Equal(0, Marks(MariaDB, "deFile")[1]);
        }

        [Fact]
        public void AppliedSettingsTakeEffectOnTheNextRun()
        {
            CreateTable(MariaDB, "deFile", 2);
            CreateTable(MariaDB, "deFileArchive", 2);
            PluginTask task = NewTask(MariaDB);
            IPluginTaskWorker worker = task.GetWorker();
            HostProgram.Host.Worker = worker;
            Assert.True(worker.OnStart(), worker.GetLastError());
            // OnStart sets DatInfo to "True" and OnStop sets it back to "False".
            Assert.Equal("True", task.DatInfo);

            // settings applied to a started worker take effect on the next ExecuteTask: only
            // deFileArchive gets marks, and deFile never gets the mark column.
            PluginTask archive = (PluginTask)task.Clone();
            archive.DbTblName = "deFileArchive";
            worker.OnApply(archive, null);
            Assert.True(worker.ExecuteTask(""), worker.GetLastError());
            worker.OnStop();

            Assert.Equal("False", task.DatInfo);
            Assert.Equal(EvenFound(2), Marks(MariaDB, "deFileArchive"));
            Assert.False(Table(MariaDB, "deFile").Columns.Contains("FILE_REFERENCE_VALID"));
        }

        [Fact]
        public void WorkerRefusesWhatItCannotDoAndSaysWhy()
        {
            IPluginTaskWorker worker = NewTask(MariaDB).GetWorker();
            // ExecuteTask before OnStart throws, and a non-empty file name is refused because only
            // table-based runs are supported.
            Assert.Equal("Plugin not started", Assert.Throws<Exception>(() => worker.ExecuteTask("")).Message);
            Assert.StartsWith("dat file based processing not supported", Assert.Throws<Exception>(() => worker.ExecuteTask("import.dat")).Message);

            // a connection failure shows up as OnStart returning false, with the driver's message
            // in GetLastError.
            worker = NewTask("NoSuchDataSource").GetWorker();
            Assert.False(worker.OnStart());
            Assert.StartsWith("invalid connection -> ", worker.GetLastError());
            Assert.Contains("Data source name not found", worker.GetLastError());

            // an empty table name fails OnStart and leaves the worker not started.
            worker = NewTask(MariaDB, "").GetWorker();
            Assert.False(worker.OnStart());
            Assert.StartsWith("index table configured -> ", worker.GetLastError());
            Assert.False(worker.GetWorkerStatus().started);

            // OnStart succeeds for a table that does not exist; the missing table makes
            // ExecuteTask fail instead.
            worker = NewTask(MariaDB, "noSuchTable").GetWorker();
            Assert.True(worker.OnStart());
            Assert.False(worker.ExecuteTask(""));
            Assert.Equal("abborted synchronization - check database model", worker.GetLastError());
            worker.OnStop();
        }

        [Fact]
        public void EachProviderGetsItsConnectionAndDialect()
        {
            // with ODBC the dialect follows the data source, and an unknown DSN falls back to
            // MsSql; a provider other than ODBC is returned unchanged.
            Assert.Equal(DbProviderEnum.MySql, SqlStmtBuilder.GetProviderFromDriver(DbProviderEnum.Odbc, MariaDB));
            Assert.Equal(DbProviderEnum.Postgres, SqlStmtBuilder.GetProviderFromDriver(DbProviderEnum.Odbc, Postgres));
            Assert.Equal(DbProviderEnum.MsSql, SqlStmtBuilder.GetProviderFromDriver(DbProviderEnum.Odbc, "NoSuchDataSource"));
            Assert.Equal(DbProviderEnum.Db2, SqlStmtBuilder.GetProviderFromDriver(DbProviderEnum.Db2, MariaDB));
            Assert.Equal(DbProviderEnum.Db2, SqlStmtBuilder.GetProviderFromDriver(DbProviderEnum.Odbc, "DBSyncDb2"));

            // a command while the database can't be reached again fails instead of throwing
            OdbcConnection lost = Open(MariaDB);
            PluginDBConnection connection = new PluginDBConnection();
            Assert.True(connection.SetConnection(DbProviderEnum.Odbc, MariaDB, lost));
            // ConnectionString can only be changed on a closed connection, which is why Close
            // comes first; the connection then points at a missing DSN, so reopening it fails.
            connection.Close();
            lost.ConnectionString = "DSN=NoSuchDataSource";
            Assert.Equal(-1, connection.ExecNoQuery("DELETE FROM deFile", true));

            PluginTask task = NewTask(MariaDB);
            // Connection builds the connection type that matches the provider; for MsSql with
            // DbNamedServer set, DbServer becomes the data source, and localhost,1 names port 1,
            // which TestConnection cannot reach.
            Assert.IsType<OdbcConnection>(PluginWorker.Connection(task));
            task.DbProvider = DbProviderEnum.MsSql;
            task.DbNamedServer = true;
            task.DbServer = "localhost,1";
            Assert.Contains("Data Source=localhost,1", Assert.IsType<SqlConnection>(PluginWorker.Connection(task)).ConnectionString);
            Assert.StartsWith("Connection to the database failed: ", PluginWorker.TestConnection(task));
        }
    }
}
