/*
 * Static helpers for inspecting the runtime environment: finding processes by name, detecting
 * non-interactive execution, and checking whether a service with one fixed name is installed on
 * this machine.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.ServiceProcess;
using System.Diagnostics;

namespace qualelia.DBSyncPlugin.Utility
{
    class ProcessUtilities
    {
        /// <summary>
        /// Returns null rather than an empty array when no process matches or the lookup throws.
        /// </summary>
        public static Process[] getProcess(string pName)
        {
            try
            {
                Process[] p = Process.GetProcessesByName(pName);
                if (p.Length == 0)
                    return null;
                else
                    return p;
            }
            catch
            {
                return null;
            }
        }

        public static bool isService()
        {
            return !Environment.UserInteractive;
        }

        public static bool isDatCoordinatorInstalledAsService()
        {
            string serviceName = "qualeliaDatCoordinatorService";
            // The service name must match exactly, including case.
            if (ServiceController.GetServices(Environment.MachineName).Count(sv => sv.ServiceName.Equals(serviceName)) > 0)
            {
                return true;
            }
            return false;
        }
    }
}
