// Stand-in for SQL Server Management Objects (SMO). The real package restores for net48 but can't
// run under Mono, so this holds only the members ISHelper.Helper calls, and does their work through
// System.Data.SqlClient with the statements SMO would send.
using System.Collections.Generic;
using System.Data.SqlClient;
using Microsoft.SqlServer.Management.Common;

namespace Microsoft.SqlServer.Management.Common
{
    public class ServerConnection
    {
        public string ServerInstance { get; set; } = "";
        public string DatabaseName { get; set; } = "";
        public bool LoginSecure { get; set; } = true;
        public string Login { get; set; } = "";
        public string Password { get; set; } = "";

        internal SqlConnection Open()
        {
            SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder
            {
                DataSource = ServerInstance,
                InitialCatalog = DatabaseName,
                IntegratedSecurity = LoginSecure
            };
            if (!LoginSecure)
            {
                builder.UserID = Login;
                builder.Password = Password;
            }
            SqlConnection connection = new SqlConnection(builder.ConnectionString);
            connection.Open();
            return connection;
        }
    }
}

namespace Microsoft.SqlServer.Management.Smo
{
    public enum BackupActionType
    {
        Database
    }

    public enum BackupTruncateLogType
    {
        TruncateOnly
    }

    public enum DeviceType
    {
        File
    }

    public class Server
    {
        public ServerConnection ConnectionContext { get; } = new ServerConnection();

        /// <summary>
        /// The instance's default backup folder, where a backup file without a folder is written.
        /// </summary>
        public string BackupDirectory
        {
            get
            {
                using (SqlConnection connection = ConnectionContext.Open())
                using (SqlCommand command = new SqlCommand("SELECT SERVERPROPERTY('InstanceDefaultBackupPath')", connection))
                {
                    return (string)command.ExecuteScalar();
                }
            }
        }
    }

    public class BackupDeviceItem
    {
        public BackupDeviceItem(string name, DeviceType deviceType)
        {
            Name = name;
            DeviceType = deviceType;
        }

        public string Name { get; }
        public DeviceType DeviceType { get; }
    }

    public class Backup
    {
        public BackupActionType Action { get; set; }
        public bool Incremental { get; set; }

        /// <summary>
        /// True overwrites the backup sets in the files, false appends to them.
        /// </summary>
        public bool Initialize { get; set; }

        /// <summary>
        /// Applies to log backups only; a database backup leaves the log as it is.
        /// </summary>
        public BackupTruncateLogType LogTruncation { get; set; }
        public string Database { get; set; } = "";
        public List<BackupDeviceItem> Devices { get; } = new List<BackupDeviceItem>();

        public void SqlBackup(Server server)
        {
            using (SqlConnection connection = server.ConnectionContext.Open())
            using (SqlCommand command = connection.CreateCommand())
            {
                List<string> disks = new List<string>();
                for (int i = 0; i < Devices.Count; i++)
                {
                    disks.Add("DISK = @file" + i);
                    command.Parameters.AddWithValue("@file" + i, Devices[i].Name);
                }
                command.Parameters.AddWithValue("@db", Database);
                command.CommandText = string.Format("BACKUP DATABASE @db TO {0} WITH {1}{2}",
                    string.Join(", ", disks), Initialize ? "INIT" : "NOINIT", Incremental ? ", DIFFERENTIAL" : "");
                command.ExecuteNonQuery();
            }
        }
    }
}
