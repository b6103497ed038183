using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using Microsoft.Win32;

namespace IOPSetup
{
    /// <summary>
    /// Runtime modules an application may need besides the licence client.
    /// </summary>
    public enum SetupModuleID
    {
        DotNetFramework35,
        ManagedDirectX90,
        SqlServerCE35SP1_x86,
        SqlServerCE35SP1_x64,
        SqlServerCE35SP2_x86,
        SqlServerCE35SP2_x64
    }

    /// <summary>
    /// Checks that the modules an application lists are installed, each by the registry key its
    /// setup writes under HKEY_LOCAL_MACHINE, and runs the missing modules' setups on request.
    /// </summary>
    public class SetupHelper
    {
        /// <summary>
        /// Per module: the registry key, the value that must be set there, and the setup file in
        /// DownloadPath.
        /// </summary>
        private static readonly Dictionary<SetupModuleID, string[]> moduleSetups = new Dictionary<SetupModuleID, string[]>
        {
            { SetupModuleID.DotNetFramework35, new[] { @"SOFTWARE\Microsoft\NET Framework Setup\NDP\v3.5", "Install", "dotnetfx35.exe" } },
            { SetupModuleID.ManagedDirectX90, new[] { @"SOFTWARE\Microsoft\DirectX\ManagedDirectX", "Version", "DirectX9Managed.exe" } },
            { SetupModuleID.SqlServerCE35SP1_x86, new[] { @"SOFTWARE\Wow6432Node\Microsoft\Microsoft SQL Server Compact Edition\v3.5", "Version", "SSCERuntime_x86-ENU.msi" } },
            { SetupModuleID.SqlServerCE35SP1_x64, new[] { @"SOFTWARE\Microsoft\Microsoft SQL Server Compact Edition\v3.5", "Version", "SSCERuntime_x64-ENU.msi" } },
            { SetupModuleID.SqlServerCE35SP2_x86, new[] { @"SOFTWARE\Wow6432Node\Microsoft\Microsoft SQL Server Compact Edition\v3.5\SP2", "Version", "SSCERuntime-SP2_x86-ENU.msi" } },
            { SetupModuleID.SqlServerCE35SP2_x64, new[] { @"SOFTWARE\Microsoft\Microsoft SQL Server Compact Edition\v3.5\SP2", "Version", "SSCERuntime-SP2_x64-ENU.msi" } },
        };

        public List<SetupModuleID> Modules { get; set; } = new List<SetupModuleID>();

        public string DownloadPath { get; set; } = "";

        /// <summary>
        /// The modules that failed the last check, each with a readable reason.
        /// </summary>
        public Dictionary<SetupModuleID, string> ModulesInstallFailed { get; } = new Dictionary<SetupModuleID, string>();

        /// <summary>
        /// Returns true when every listed module is installed. With install, the setup of each
        /// missing module is run from DownloadPath first, and the modules are checked again.
        /// </summary>
        public bool CheckModules(bool install)
        {
            ModulesInstallFailed.Clear();
            foreach (SetupModuleID module in Modules)
            {
                if (IsInstalled(module))
                {
                    continue;
                }
                string reason = "not installed";
                if (install)
                {
                    reason = RunSetup(module);
                    if (reason == null && IsInstalled(module))
                    {
                        continue;
                    }
                }
                ModulesInstallFailed[module] = string.Format("{0}: {1}", module, reason ?? "not installed after its setup");
            }
            return ModulesInstallFailed.Count == 0;
        }

        private static bool IsInstalled(SetupModuleID module)
        {
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(moduleSetups[module][0]))
            {
                return key != null && key.GetValue(moduleSetups[module][1]) != null;
            }
        }

        /// <summary>
        /// Returns null when the setup ran and ended without error, else the reason.
        /// </summary>
        private string RunSetup(SetupModuleID module)
        {
            string setupFile = Path.Combine(DownloadPath ?? "", moduleSetups[module][2]);
            if (!File.Exists(setupFile))
            {
                return "setup not found: " + setupFile;
            }
            try
            {
                using (Process setup = Process.Start(new ProcessStartInfo(setupFile) { UseShellExecute = true }))
                {
                    setup.WaitForExit();
                    return setup.ExitCode == 0 ? null : "setup ended with code " + setup.ExitCode;
                }
            }
            catch (Exception ex)
            {
                return "setup failed: " + ex.Message;
            }
        }
    }
}
