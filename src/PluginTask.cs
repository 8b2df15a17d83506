using System;

using System.Windows.Forms;
using System.ServiceProcess;
using qualelia.Plugins;
using System.Xml.Serialization;
using System.Xml.Schema;

using qualelia.DBSyncPlugin.Plugin; 
using qualelia.DBSyncPlugin.Properties;

namespace qualelia.DBSyncPlugin
{
    [Serializable]
    public class PluginTask : IPluginTaskDataIsSame, IDBSyncPluginData
    {
        /// <summary>
        /// Default Constructor
        /// </summary>
        public PluginTask() 
        {
            InitData(null, null);
        }

		/// <summary>
        /// Constructor with task name and parent job
        /// </summary>
        /// <param name="name">task name</param>
        /// <param name="parentJob">parent job</param>
		public PluginTask(string name, IJobData parentJob)
		{
			InitData(name, parentJob);
		}

        #region fields

        [NonSerialized]
        private PluginControl _control = null;
        [NonSerialized]
        private PluginWorker _worker = null;

        private IJobData _parentJob;

        #endregion

        #region Init

        private void InitData(string name, IJobData parentJob)
        {
			_parentJob = parentJob;
			NameInfo = name;
			InitPluginData();
		}

		public string DatInfo
		{
			get
			{
				return PluginCollection.Host.GetStatusPlugin(System.Guid.Empty, 0).started.ToString();
			}
		}

		public string NameInfo { get; set; }

        /// <summary>
        /// Returns the Control class associated with this instance
        /// </summary>
        public IPluginControl GetControl()
        {
			return _control ?? (_control = new PluginControl());
		}

        /// <summary>
        /// Returns the worker associated with this instance
        /// will return a new instance if no worker is set
        /// </summary>
        public IPluginTaskWorker GetWorker()
        {
			return _worker ?? (_worker = new PluginWorker(this));
		}

        /// <summary>
        /// set a worker for this task
        /// </summary>
        /// <param name="worker">the worker</param>
        public void SetWorker(IPluginTaskWorker worker)
        {
			_worker = worker as PluginWorker;
		}

        /// <summary>
        /// Reset this task, called after this task is added to a job/scheduled processing task or after cloning this task
        /// </summary>
        public void Reset(IDatCoHost host)
        {
            // not used currently
		}

        /// <summary>
        /// Set/Get the parent job of this task
        /// </summary>
        public void SetParentJob(IJobData data) 
        {
			_parentJob = data;
		}

        private void InitPluginData()
        {
            Name = "DBSync";
            DbName = "qualeliaDE";
            DbTblName = "deFile";
            DbProvider = DbProviderEnum.MsSql;
            DbAuthenticateNT = true;
            DbUserName = string.Empty;
            DbPass = string.Empty;
            DbNamedServer = false;
            DbServer = string.Empty;

            DeleteInvalidReferences = false;
            UseDirectoryReplacement = false;
            DirectoryOriginal = string.Empty;
            DirectoryReplace = string.Empty;
            UNCLogin = string.Empty;
            UNCPass = string.Empty;

            PluginTaskGuid = System.Guid.NewGuid();
            PluginTaskParentId = -1;
        }

        #endregion

        #region IDBSyncPluginData Interface

		public string Name { get; set; }

		public bool DbNamedServer { get; set; }

		public string DbServer { get; set; }

        public string DbName { get; set; }

        public string DbTblName { get; set; }

        /// <summary>
        /// Enum what provider is in use (SQL)
        /// </summary>
        public DbProviderEnum DbProvider { get; set; }

		public bool DbAuthenticateNT { get; set; }

        public string DbUserName { get; set; }

        public string DbPass { get; set; }

        /// <summary>
        /// the password is kept encrypted only (DbPasswordCrypted)
        /// </summary>
        public bool ShouldSerializeDbPass()
        {
            return false;
        }

        public string DbPasswordCrypted
        {
			get
			{
				return PluginCollection.Host.GetService<IEncryptionService>().Encrypt(DbPass);
			}
			set
			{
				DbPass = PluginCollection.Host.GetService<IEncryptionService>().Decrypt(value);
			}
        }

        public bool DeleteInvalidReferences { get; set; }

		public bool UseDirectoryReplacement { get; set; }

		public string DirectoryOriginal { get; set; }

		public string DirectoryReplace { get; set; }

        public string UNCLogin { get; set; }

        public string UNCPass { get; set; }

        /// <summary>
        /// only for identification may be dropped in future ...
        /// </summary>
        public int PluginTaskParentId { get; set; }

        /// <summary>
        /// only for identification may be dropped in future ...
        /// </summary>
        public Guid PluginTaskGuid { get; set; }

        #endregion

        #region ICloneable Interface

        public object Clone()
		{
			PluginTask task = new PluginTask(this.NameInfo, null)
			{
                // plugin specific interface ...
                Name = this.Name,
                DbProvider = this.DbProvider,
                DbAuthenticateNT = this.DbAuthenticateNT, 
                DbName = this.DbName,
                DbNamedServer = this.DbNamedServer,
                DbServer = this.DbServer,
                DbUserName = this.DbUserName,
                DbPass = this.DbPass,
                DbTblName = this.DbTblName,
                DeleteInvalidReferences = this.DeleteInvalidReferences,
                UseDirectoryReplacement = this.UseDirectoryReplacement,
                DirectoryOriginal = this.DirectoryOriginal,
                DirectoryReplace = this.DirectoryReplace,
                UNCLogin = this.UNCLogin,
                UNCPass = this.UNCPass,
                // task guid ...
                PluginTaskGuid = this.PluginTaskGuid
            };
			return task;
		}

		#endregion

		#region IPluginTaskDataIsSame Members


		public bool IsSame(IPluginTaskDataIsSame data)
		{
			PluginTask task = data as PluginTask;
			if (task == null)
				return false;

            return task.DbProvider == this.DbProvider &&
                   task.DbAuthenticateNT == this.DbAuthenticateNT &&
                   task.DbName == this.DbName &&
                   task.DbNamedServer == this.DbNamedServer &&
                   task.DbServer == this.DbServer &&
                   task.DbUserName == this.DbUserName &&
                   task.DbPass == this.DbPass &&
                   task.DbTblName == this.DbTblName &&
                   task.DeleteInvalidReferences == this.DeleteInvalidReferences &&
                   task.UseDirectoryReplacement == this.UseDirectoryReplacement &&
                   task.DirectoryOriginal == this.DirectoryOriginal &&
                   task.DirectoryReplace == this.DirectoryReplace &&
                   task.UNCLogin == this.UNCLogin &&
                   task.UNCPass == this.UNCPass &&
                   task.PluginTaskGuid == this.PluginTaskGuid;
		}

        public int DongleBitPos => -1;

		#endregion
	}
}
