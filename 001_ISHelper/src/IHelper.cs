/*
 * Declares a COM-visible interface for helper operations: program, data and library paths, a
 * licence check, SQL Server version lookup and connection, user creation, database backup and
 * checks for running instances. Yes/no results are returned as int, so every signature uses only
 * plain integer and string types.
 */
using System;
using System.Runtime.InteropServices;

namespace ISHelper
{
    /// <summary>
    /// The fixed Guid gives COM clients a stable interface ID, and changing it breaks callers
    /// already bound to this one.
    /// </summary>
    [ComVisible(true), Guid("4082920B-B8CB-4631-A14C-B3B9F8A6968C")]
    public interface IHelper
    {
        int CopyFromPrevious();

        int ReadData();

        string GetDatabaseVersion();

        string GetProgramPath();

        string GetDataPath();

        string GetLibraryPath();

        int IsDatabaseEmpty();

        string GetDataPathForNewInst(
            string _appPath);

        string GetIOPFilename(
            string _appPath);

        int IsOCADLicenced(string _appPath,
            string _appVersion,
            string _appLang);

        int HasRightsToExecuteScripts();

        void ResetSQLServerInformation();

        string GetHighestLocalSQLServerVersion();

        string GetRENLARELAcadInstanceSQLServerVersion();

        int IsValidSQLServerVersion(int release);

        string GetSQLServerVersionToConnectTo();

        int SetConnection(
            string server,
            string database,
            int trusted,
            string user,
            string password);

        int CreateUser(
            string userNamePara);

        int BackupDatabase();

        string GetBackupDirectory();

        string GetBackupFile();

        int CleanUpDll();

        int IsAcadRunning();

        int IsRENLARELAcadRunning();
    }
}
