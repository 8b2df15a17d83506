/*
 * Moves a task's settings between an IDBSyncPluginData and the edit controls, one field per
 * control. SetData fills the controls and GetData writes the same set of fields back, so a field
 * added to one should be added to the other. The test button runs GetData on a fresh PluginTask,
 * so the connection is tried with the values on screen rather than the stored ones.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using qualelia.Plugins;

namespace qualelia.DBSyncPlugin.Plugin
{
    /// <summary>
    /// configuration of a task as the host shows it
    /// </summary>
    public partial class PluginControl : UserControl, IPluginControl
    {
        public PluginControl()
        {
            InitializeComponent();
            // The list holds every DbProviderEnum value as a boxed item, which is what lets
            // SetData select the task's provider and lets GetData cast SelectedItem back to the
            // enum.
            cb_provider.Items.AddRange(Enum.GetValues(typeof(DbProviderEnum)).Cast<object>().ToArray());
            // Clearing the panel empties both the original and the replacement directory.
            replaceDirectoryPanel.ClearCtrl += (s, e) => replaceDirectoryPanel.Set(string.Empty, string.Empty);
        }

        #region IPluginControl

        public void SetData(IPluginTaskData data)
        {
            // The cast throws InvalidCastException for task data that does not implement
            // IDBSyncPluginData, and GetData does the same.
            IDBSyncPluginData task = (IDBSyncPluginData)data;
            tb_name.Text = task.Name;
            cb_provider.SelectedItem = task.DbProvider;
            chk_namedServer.Checked = task.DbNamedServer;
            tb_server.Text = task.DbServer;
            tb_dbName.Text = task.DbName;
            tb_tblName.Text = task.DbTblName;
            chk_authNT.Checked = task.DbAuthenticateNT;
            tb_user.Text = task.DbUserName;
            tb_pass.Text = task.DbPass;
            chk_deleteInvalid.Checked = task.DeleteInvalidReferences;
            chk_useDirReplace.Checked = task.UseDirectoryReplacement;
            // The panel takes both directories in one call, and GetData reads them back as two
            // separate properties.
            replaceDirectoryPanel.Set(task.DirectoryOriginal, task.DirectoryReplace);
            tb_uncLogin.Text = task.UNCLogin;
            tb_uncPass.Text = task.UNCPass;
        }

        public void GetData(IPluginTaskData data)
        {
            IDBSyncPluginData task = (IDBSyncPluginData)data;
            task.Name = tb_name.Text;
            // If no provider is selected, SelectedItem is null and unboxing it throws
            // NullReferenceException.
            task.DbProvider = (DbProviderEnum)cb_provider.SelectedItem;
            task.DbNamedServer = chk_namedServer.Checked;
            task.DbServer = tb_server.Text;
            task.DbName = tb_dbName.Text;
            task.DbTblName = tb_tblName.Text;
            task.DbAuthenticateNT = chk_authNT.Checked;
            task.DbUserName = tb_user.Text;
            task.DbPass = tb_pass.Text;
            task.DeleteInvalidReferences = chk_deleteInvalid.Checked;
            task.UseDirectoryReplacement = chk_useDirReplace.Checked;
            task.DirectoryOriginal = replaceDirectoryPanel.DirectoryOriginal;
            task.DirectoryReplace = replaceDirectoryPanel.DirectoryReplace;
            task.UNCLogin = tb_uncLogin.Text;
            task.UNCPass = tb_uncPass.Text;
        }

        #endregion

        private void btn_testConnection_Click(object sender, EventArgs e)
        {
            // A new task is filled here, so testing never changes the data the host passed to
            // SetData. The label shows whatever text TestConnection returns.
            PluginTask task = new PluginTask();
            GetData(task);
            lbl_testResult.Text = PluginWorker.TestConnection(task);
        }
    }
}
