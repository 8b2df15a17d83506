// Stand-in for the host program's plug-in interface (qualelia.Plugins), which can't be had:
// the members that the DBSync plug-in implements or calls, written from its code.
using System;
using System.Drawing;

namespace qualelia.Plugins
{
    /// <summary>
    /// the class the host looks for in a plug-in assembly
    /// </summary>
    public interface IDatCoPlugin3
    {
        IDatCoHost DatCoordinatorHost { get; set; }
        PluginTaskInfo[] GetTasks();
        IPluginTaskData CreateTask(string taskname, IJobData parentjob);
    }

    /// <summary>
    /// a task that a plug-in offers: its name, title, image and help id
    /// </summary>
    public class PluginTaskInfo
    {
        public PluginTaskInfo(string name, string title, Image image, string helpId)
        {
            Name = name;
            Title = title;
            Image = image;
            HelpId = helpId;
        }

        public string Name { get; }
        public string Title { get; }
        public Image Image { get; }
        public string HelpId { get; }
    }

    /// <summary>
    /// the host's services as the plug-in calls them
    /// </summary>
    public interface IDatCoHost
    {
        PluginTaskWorkerStatus GetStatusPlugin(Guid taskGuid, int jobId);
        T GetService<T>() where T : class;
        void TryReconnect(string directory, string userName, string password);
    }

    public interface IEncryptionService
    {
        string Encrypt(string plain);
        string Decrypt(string crypted);
    }

    /// <summary>
    /// the job a task belongs to
    /// </summary>
    public interface IJobData
    {
    }

    public interface IPluginTaskData : ICloneable
    {
        string NameInfo { get; set; }
        string DatInfo { get; }
        IPluginControl GetControl();
        IPluginTaskWorker GetWorker();
        void SetWorker(IPluginTaskWorker worker);
        void Reset(IDatCoHost host);
        void SetParentJob(IJobData data);
    }

    public interface IPluginTaskDataIsSame : IPluginTaskData
    {
        bool IsSame(IPluginTaskDataIsSame data);
        int DongleBitPos { get; }
    }

    /// <summary>
    /// the control the host shows to configure a task
    /// </summary>
    public interface IPluginControl
    {
        /// <summary>
        /// shows the settings of the task
        /// </summary>
        void SetData(IPluginTaskData data);

        /// <summary>
        /// writes the edited settings back into the task
        /// </summary>
        void GetData(IPluginTaskData data);
    }

    public interface IPluginTaskWorker
    {
        bool OnStart();
        bool OnStop();
        bool OnApply(IPluginTaskData newtask, IJobData newParentJob);
        bool ExecuteTask(string datFile);
        string GetLastError();
        PluginTaskWorkerStatus GetWorkerStatus();
        int TimesCalled { get; set; }
        DateTime Created { get; set; }
    }

    public class PluginTaskWorkerStatus
    {
        public bool started;
        public object extraData;
    }
}
