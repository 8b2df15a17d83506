// Stand-in for the host program's side of IDatCoHost, which can't be had:
// the tests and the stand-in host program (stubs/Host) hand it to the plug-in.
using System;
using System.Security.Cryptography;
using System.Text;

namespace qualelia.Plugins
{
    public class DatCoHost : IDatCoHost, IEncryptionService
    {
        /// <summary>
        /// the worker the host runs, if any
        /// </summary>
        public IPluginTaskWorker Worker { get; set; }

        /// <summary>
        /// raised with the directory and the login on each TryReconnect
        /// </summary>
        public event Action<string, string> Reconnecting = delegate { };

        public PluginTaskWorkerStatus GetStatusPlugin(Guid taskGuid, int jobId)
        {
            return Worker?.GetWorkerStatus() ?? new PluginTaskWorkerStatus();
        }

        public T GetService<T>() where T : class
        {
            return this as T;
        }

        public void TryReconnect(string directory, string userName, string password)
        {
            // no share can be reached from here
            Console.WriteLine("TryReconnect {0} as {1}: no share to reach", directory, userName);
            Reconnecting(directory, userName);
        }

        public string Encrypt(string plain)
        {
            return Convert.ToBase64String(ProtectedData.Protect(Encoding.UTF8.GetBytes(plain ?? ""), null, DataProtectionScope.CurrentUser));
        }

        public string Decrypt(string crypted)
        {
            return Encoding.UTF8.GetString(ProtectedData.Unprotect(Convert.FromBase64String(crypted), null, DataProtectionScope.CurrentUser));
        }
    }
}
