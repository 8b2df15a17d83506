// Stand-in for the scheduling host program, which can't be had: it loads the plug-in, keeps a task
// in an XML file, shows the task's control (config) and runs the task's worker once (run).
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Serialization;
using qualelia.Plugins;

namespace qualelia.DBSyncHost
{
    public static class HostProgram
    {
        public static readonly DatCoHost Host = new DatCoHost();

        [STAThread]
        public static int Main(string[] args)
        {
            if (args.Length != 2 || (args[0] != "config" && args[0] != "run"))
            {
                Console.Error.WriteLine("usage: DBSyncHost config|run <task.xml>");
                return 2;
            }
            IDatCoPlugin3 plugin = LoadPlugin();
            IPluginTaskData task = LoadTask(plugin, args[1]);
            if (args[0] == "run")
                return Run(task);
            Configure(plugin.GetTasks()[0], task, args[1]);
            return 0;
        }

        /// <summary>
        /// loads the plug-in assembly beside this program and hands its plug-in class the host
        /// </summary>
        public static IDatCoPlugin3 LoadPlugin()
        {
            Assembly assembly = Assembly.LoadFrom(Path.Combine(Path.GetDirectoryName(typeof(HostProgram).Assembly.Location), "DBSyncPlugin.dll"));
            Type type = assembly.GetTypes().Single(t => typeof(IDatCoPlugin3).IsAssignableFrom(t));
            IDatCoPlugin3 plugin = (IDatCoPlugin3)Activator.CreateInstance(type);
            plugin.DatCoordinatorHost = Host;
            return plugin;
        }

        /// <summary>
        /// the task kept in the file, or a new one if there is none
        /// </summary>
        public static IPluginTaskData LoadTask(IDatCoPlugin3 plugin, string fileName)
        {
            IPluginTaskData task = plugin.CreateTask(plugin.GetTasks()[0].Name, null);
            if (!File.Exists(fileName))
                return task;
            using (Stream stream = File.OpenRead(fileName))
                return (IPluginTaskData)new XmlSerializer(task.GetType()).Deserialize(stream);
        }

        public static void SaveTask(IPluginTaskData task, string fileName)
        {
            using (Stream stream = File.Create(fileName))
                new XmlSerializer(task.GetType()).Serialize(stream, task);
        }

        public static int Run(IPluginTaskData task)
        {
            IPluginTaskWorker worker = task.GetWorker();
            Host.Worker = worker;
            bool done = worker.OnStart() && worker.ExecuteTask("");
            Console.WriteLine((done ? "task done" : "task failed") + ": " + worker.GetLastError());
            worker.OnStop();
            return done ? 0 : 1;
        }

        private static void Configure(PluginTaskInfo info, IPluginTaskData task, string fileName)
        {
            IPluginControl pluginControl = task.GetControl();
            pluginControl.SetData(task);
            Control control = (Control)pluginControl;
            control.Dock = DockStyle.Fill;
            Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
            Form form = new Form { Text = info.Title, Icon = Icon.FromHandle(((Bitmap)info.Image).GetHicon()), AcceptButton = ok, ClientSize = new Size(control.Width, control.Height + ok.Height) };
            form.Controls.Add(control);
            form.Controls.Add(ok);
            if (form.ShowDialog() == DialogResult.OK)
            {
                pluginControl.GetData(task);
                SaveTask(task, fileName);
            }
        }
    }
}
