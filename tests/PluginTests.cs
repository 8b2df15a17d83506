/*
 * exercises the plug-in through the host: loading it and creating tasks, showing its settings
 * control on a form and reading edits back, saving and reloading a task, cloning and comparing
 * tasks, and building SQL text for each provider. NewTask, Field and WithShownControl are shared
 * helpers, and the validation tests reuse NewTask to start from a task with default settings. All
 * tests run one after another because of the assembly attribute below.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using qualelia.DBSyncHost;
using qualelia.DBSyncPlugin.Plugin.DB_UTILS;
using qualelia.Plugins;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace qualelia.DBSyncPlugin.Tests
{
    public class PluginTests
    {
        /// <summary>
        /// loads the plug-in through the host and asks it for its task type by name; the cast holds
        /// because CreateTask returns a PluginTask for "DBSyncJob", as the first test checks.
        /// </summary>
        internal static PluginTask NewTask()
        {
            return (PluginTask)HostProgram.LoadPlugin().CreateTask("DBSyncJob", null);
        }

        /// <summary>
        /// searches all descendants of control by name; Single throws when the name matches no
        /// control or more than one, so a renamed or duplicated control fails the test.
        /// </summary>
        private static T Field<T>(Control control, string name) where T : Control
        {
            return (T)control.Controls.Find(name, true).Single();
        }

        /// <summary>
        /// SetData fills the control from the task before it is added and shown, so the action sees
        /// the task's values. The form is shown because Button.PerformClick only raises Click when
        /// the button can be selected, which needs it to be visible. Disposing the form also
        /// disposes the control it contains.
        /// </summary>
        private static void WithShownControl(PluginTask task, Action<IPluginControl, Control> action)
        {
            using (Form form = new Form())
            {
                IPluginControl pluginControl = task.GetControl();
                pluginControl.SetData(task);
                form.Controls.Add((Control)pluginControl);
                form.Show();
                action(pluginControl, (Control)pluginControl);
            }
        }

        [Fact]
        public void HostFindsThePluginAndCreatesTasks()
        {
            IDatCoPlugin3 plugin = HostProgram.LoadPlugin();

            // Single also asserts that the plug-in offers exactly one task type.
            PluginTaskInfo info = plugin.GetTasks().Single();
            Assert.Equal("DBSyncJob", info.Name);
            Assert.Equal("Validate file references", info.Title);
            Assert.Equal(new Size(16, 16), info.Image.Size);
            Assert.NotEmpty(info.HelpId);

            PluginTask task = Assert.IsType<PluginTask>(plugin.CreateTask("DBSyncJob", null));
            Assert.Equal("DBSyncJob", task.NameInfo);
            // defaults of a new task, compared as one tuple so a failure shows all six values at
            // once.
            Assert.Equal(("DBSync", "qualeliaDE", "deFile", DbProviderEnum.MsSql, true, false), (task.Name, task.DbName, task.DbTblName, task.DbProvider, task.DbAuthenticateNT, task.UseDirectoryReplacement));
            // an unknown task name yields null rather than an exception.
            Assert.Null(plugin.CreateTask("OtherJob", null));
        }

        [Fact]
        public void ControlShowsEditsAndReturnsSettingsThatTheHostKeeps()
        {
            PluginTask task = NewTask();
            // these values are set before the control is shown, so the control must display them;
            // DirectoryOriginal is never edited below, so GetData must keep it.
            task.DbTblName = "deFileArchive";
            task.UNCLogin = "archive";
            task.DirectoryOriginal = @"h:\data";
            task.DirectoryReplace = @"\\server\data";

            WithShownControl(task, (pluginControl, control) =>
            {
                Assert.Equal("deFileArchive", Field<TextBox>(control, "tb_tblName").Text);
                Assert.Equal("archive", Field<TextBox>(control, "tb_uncLogin").Text);
                Assert.True(Field<TextBox>(control, "tb_pass").UseSystemPasswordChar);
                Assert.True(Field<TextBox>(control, "tb_uncPass").UseSystemPasswordChar);

                Field<TextBox>(control, "tb_dbName").Text = "DBSyncMariaDB";
                Field<ComboBox>(control, "cb_provider").SelectedItem = DbProviderEnum.Odbc;
                Field<CheckBox>(control, "chk_deleteInvalid").Checked = true;
                Field<TextBox>(control, "tb_pass").Text = "secret";
                Field<TextBox>(control, "tb_dirReplace").Text = "/mnt/data";
                // GetData writes the control's fields back into the same task object.
                pluginControl.GetData(task);
                Assert.Equal(("DBSyncMariaDB", DbProviderEnum.Odbc, true, "secret", @"h:\data", "/mnt/data"), (task.DbName, task.DbProvider, task.DeleteInvalidReferences, task.DbPass, task.DirectoryOriginal, task.DirectoryReplace));

                string file = Path.GetTempFileName();
                HostProgram.SaveTask(task, file);
                // the saved file must not hold the database password as plain text.
                Assert.DoesNotContain("secret", File.ReadAllText(file));
                // a fresh plug-in instance loads the file, so the settings must survive the save
                // and load round trip.
                PluginTask kept = (PluginTask)HostProgram.LoadTask(HostProgram.LoadPlugin(), file);
                Assert.True(kept.IsSame(task));
                Assert.Equal((task.Name, true), (kept.Name, kept.DeleteInvalidReferences));

                // the button clears both directory fields; GetData then reads them back as empty
                // strings, not null.
                Field<Button>(control, "btn_delete_ctrl").PerformClick();
                pluginControl.GetData(task);
                Assert.Equal(("", ""), (task.DirectoryOriginal, task.DirectoryReplace));
            });
        }

        [Fact]
        public void TestButtonTellsWhyTheConnectionFailed()
        {
            PluginTask task = NewTask();
            // an ODBC data source name that does not exist, so the driver manager refuses the
            // connection with its own message.
            task.DbProvider = DbProviderEnum.Odbc;
            task.DbName = "NoSuchDataSource";

            WithShownControl(task, (pluginControl, control) =>
            {
                // the click writes its outcome to lbl_testResult, where the test reads it.
                Field<Button>(control, "btn_testConnection").PerformClick();
                string answer = Field<Label>(control, "lbl_testResult").Text;
                Assert.StartsWith("Connection to the database failed: ", answer);
                Assert.Contains("Data source name not found", answer);
            });
        }

        [Fact]
        public void CloneCopiesEverySettingAndIsSameTellsAChange()
        {
            PluginTask task = NewTask();
            // every setting gets a value other than its default, so a Clone that skips one shows
            // up as a mismatch; the password holds a non-ASCII character to check that encryption
            // keeps it intact.
            task.Name = "archive check";
            task.DbProvider = DbProviderEnum.Odbc;
            task.DbAuthenticateNT = false;
            task.DbNamedServer = true;
            task.DbServer = "dbhost";
            task.DbName = "DBSyncMariaDB";
            task.DbTblName = "deFileArchive";
            task.DbUserName = "dbsync";
            task.DbPass = "pässword";
            task.DeleteInvalidReferences = true;
            task.UseDirectoryReplacement = true;
            task.DirectoryOriginal = @"h:\data";
            task.DirectoryReplace = @"\\server\data";
            task.UNCLogin = "archive";
            task.UNCPass = "secret";

            PluginTask copy = (PluginTask)task.Clone();
            // reflection compares each property of IDBSyncPluginData except PluginTaskParentId, so
            // a property added to the interface is checked without changing this test.
            foreach (var property in typeof(IDBSyncPluginData).GetProperties().Where(p => p.Name != nameof(IDBSyncPluginData.PluginTaskParentId)))
                Assert.Equal(property.GetValue(task), property.GetValue(copy));
            Assert.True(copy.IsSame(task));
            // IsSame must notice a changed password as well as a changed flag; UNCPass is restored
            // before the flag changes, so the second check tests the flag alone.
            copy.UNCPass = "other";
            Assert.False(copy.IsSame(task));
            copy.UNCPass = task.UNCPass;
            copy.DeleteInvalidReferences = false;
            Assert.False(copy.IsSame(task));

            // DbPasswordCrypted is the encrypted form of DbPass, and assigning it to another task
            // decrypts it back into that task's DbPass.
            string crypted = task.DbPasswordCrypted;
            Assert.DoesNotContain("pässword", crypted);
            copy.DbPasswordCrypted = crypted;
            Assert.Equal("pässword", copy.DbPass);
        }

        [Fact]
        public void SqlStatementsFollowTheDialectOfEachProvider()
        {
            List<string> columns = new List<string> { "_FileId", "_FileName" };
            // the expected strings keep the builder's doubled and trailing spaces exactly. MsSql
            // limits rows with TOP, Postgres with LIMIT at the end, and Oracle with ROWNUM in the
            // WHERE clause, the caller's condition wrapped in parentheses; with an empty condition
            // only the ROWNUM test remains.
            Assert.Equal("SELECT  TOP 100 _FileId, _FileName  FROM deFile WHERE valid is null", SqlStmtBuilder.BuildSelectionString(DbProviderEnum.MsSql, "db", "deFile", columns, 100, "valid is null"));
            Assert.Equal("SELECT deFile._FileId, deFile._FileName  FROM deFile WHERE valid is null LIMIT 100 ", SqlStmtBuilder.BuildSelectionString(DbProviderEnum.Postgres, "db", "deFile", columns, 100, "valid is null"));
            Assert.Equal("SELECT deFile._FileId, deFile._FileName  FROM deFile WHERE  ROWNUM <= 100 AND (valid is null)", SqlStmtBuilder.BuildSelectionString(DbProviderEnum.Oracle, "db", "deFile", columns, 100, "valid is null"));
            Assert.Equal("SELECT deFile._FileId, deFile._FileName  FROM deFile WHERE  ROWNUM <= 100", SqlStmtBuilder.BuildSelectionString(DbProviderEnum.Oracle, "db", "deFile", columns, 100, ""));

            // each cell is rendered by its type: the int stays bare, the string is quoted with its
            // apostrophe doubled, and an empty double becomes null.
            List<IDataTableCellItem> values = new List<IDataTableCellItem> { new DataTableCellItem("valid", "1", typeof(int)), new DataTableCellItem("note", "it's", typeof(string)), new DataTableCellItem("size", "", typeof(double)) };
            List<string> ids = new List<string> { "1", "2" };
            // MsSql wraps names in brackets and MySql leaves them bare; each id becomes its own OR
            // term on the key column.
            Assert.Equal("UPDATE [deFile] SET [valid] = 1, [note] = 'it''s', [size] = null WHERE  [_FileId] = 1 OR [_FileId] = 2 ", SqlStmtBuilder.BuildStmtUpdateValues(DbProviderEnum.MsSql, "deFile", values, "_FileId", ids));
            Assert.Equal("UPDATE deFile SET valid = 1, note = 'it''s', size = null WHERE  _FileId = 1 OR _FileId = 2 ", SqlStmtBuilder.BuildStmtUpdateValues(DbProviderEnum.MySql, "deFile", values, "_FileId", ids));

            Assert.Equal("DELETE FROM [deFile]  WHERE [valid] = 0", SqlStmtBuilder.BuildStmtDelete(DbProviderEnum.MsSql, "deFile", "valid", "0"));
            Assert.Equal("DELETE FROM deFile  WHERE valid = 0", SqlStmtBuilder.BuildStmtDelete(DbProviderEnum.Postgres, "deFile", "valid", "0"));

            // the .NET type name maps to a column type per provider: int for MsSql, DECIMAL for
            // Oracle, INTEGER for MySql and Postgres.
            Assert.Equal("ALTER TABLE [deFile] ADD [valid] int NULL", SqlStmtBuilder.BuildStmtAddNumericalColumn(DbProviderEnum.MsSql, "deFile", "valid", "System.Int32"));
            Assert.Equal("ALTER TABLE deFile ADD valid DECIMAL NULL", SqlStmtBuilder.BuildStmtAddNumericalColumn(DbProviderEnum.Oracle, "deFile", "valid", "System.Int32"));
            Assert.Equal("ALTER TABLE deFile ADD valid INTEGER NULL", SqlStmtBuilder.BuildStmtAddNumericalColumn(DbProviderEnum.MySql, "deFile", "valid", "System.Int32"));
            Assert.Equal("ALTER TABLE deFile ADD valid INTEGER NULL", SqlStmtBuilder.BuildStmtAddNumericalColumn(DbProviderEnum.Postgres, "deFile", "valid", "System.Int32"));
        }
    }
}
