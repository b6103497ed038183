using System;
using System.Linq;
using System.Net.NetworkInformation;
using System.Security.Cryptography;
using System.Text;

namespace IOPUtils
{
    /// <summary>
    /// The identity of this machine, kept in the local state as a hash, so a state file copied to
    /// another machine is recognised on load.
    /// </summary>
    public class IOPHardwareSnapshot
    {
        public string FingerPrint { get; set; } = "";

        /// <summary>
        /// Reads machine name, OS, processor count and the network adapters' addresses and sets
        /// FingerPrint to their hash. With keepExisting a fingerprint that is already set stays, so
        /// it can be compared with this machine on the next load; without, it is replaced.
        /// </summary>
        public void CreateSnapshot(bool keepExisting)
        {
            if (keepExisting && !string.IsNullOrEmpty(FingerPrint))
            {
                return;
            }

            string addresses = string.Join(",", NetworkInterface.GetAllNetworkInterfaces()
                .Where(n => n.NetworkInterfaceType != NetworkInterfaceType.Loopback)
                .Select(n => n.GetPhysicalAddress().ToString())
                .Where(a => a.Length > 0)
                .OrderBy(a => a));
            string identity = string.Join("|", Environment.MachineName, Environment.OSVersion.VersionString,
                Environment.ProcessorCount, addresses);

            using (SHA256 sha = SHA256.Create())
            {
                FingerPrint = BitConverter.ToString(sha.ComputeHash(Encoding.UTF8.GetBytes(identity))).Replace("-", "");
            }
        }
    }
}
