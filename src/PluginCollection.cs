/*
 * Registers one task type with the host. GetTasks builds its descriptor with a 16x16 icon once and
 * reuses it, and CreateTask returns a new PluginTask only for the matching name, otherwise null.
 */
using System.Windows.Forms;
using System.ServiceProcess;
using System.Drawing;
using qualelia.Plugins;
using qualelia.DBSyncPlugin.Plugin;
using qualelia.DBSyncPlugin.Properties;

namespace qualelia.DBSyncPlugin
{
	/// <summary>
	/// base/main class for plugin definition
	/// </summary>
    class PluginCollection : IDatCoPlugin3
    {
		#region IDatCoPlugin2
		string m_pluginname = "DBSyncJob";
        PluginTaskInfo m_info;

		public PluginTaskInfo[] GetTasks()
		{
			if (m_info == null)
			{
				System.Drawing.Icon img = new System.Drawing.Icon(Resources.Icon_file_reference_transparent, 16, 16);
				m_info = new PluginTaskInfo(m_pluginname, Resources.DbSyncPluginTitle, img.ToBitmap(), "iDatCo_iDM_DBSync_Synchronisationsaufgabe_16030");
			}
			return new PluginTaskInfo[] { m_info };
		}

		/// <summary>
		/// Static, so the host assigned through DatCoordinatorHost is shared by all instances.
		/// PluginTask reads it through Host for status and password encryption.
		/// </summary>
		static IDatCoHost m_host;
		internal static IDatCoHost Host
		{ 
			get
			{ 
					return m_host;
			} 
		}

		public IDatCoHost DatCoordinatorHost
		{
			get
			{
					return PluginCollection.m_host;
			}
			set
			{
					PluginCollection.m_host = value;
			}
		}

		public IPluginTaskData CreateTask(string taskname, IJobData parentjob)
		{
			if (taskname == m_pluginname)
			{
				return new PluginTask(taskname, parentjob);
			}
			return null;
		}

		#endregion
	}
}
