/*
 * Exposes to COM a set of status-code and string methods for installing and upgrading a
 * database-backed application: copying per-user registry settings from the previous version,
 * connecting to a SQL Server database, reading program, library and data paths from its settings
 * table, checking a license through the IOPConnection singleton, scanning the registry for local
 * SQL Server instances, adding a user and taking a full backup. SetConnection must come first,
 * because it opens the shared connection and caches the login's rights and the server's main
 * release. ReadData, IsDatabaseEmpty and CreateUser then run on that connection. BackupDatabase
 * opens its own SMO connection from the stored credentials. Failures are reported by message boxes
 * and returned as codes, and ClearAll, reached through Dispose or CleanUpDll, resets all shared
 * state.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.IO;
using System.Data;
using System.Data.SqlClient;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;
using IOPUtils;
using SOLVIVEL.IOPInterface;
using Microsoft.Win32;
using Microsoft.SqlServer;
using Microsoft.SqlServer.Management.Smo;
using Microsoft.SqlServer.Management.Common;

namespace ISHelper
{
	/// <summary>
	/// Exposed to COM with a fixed GUID, so COM clients get a stable identity for the class; the
	/// public methods return ints and strings rather than throwing, which keeps them usable from
	/// such callers.
	/// </summary>
	[ComVisible(true)]
	[Guid("90DE592C-760C-4EF9-9411-67CDA8630B20")]
	public class Helper : IHelper, IDisposable
	{
		#region Constants

		/// <summary>
		/// Default express instance name, added to the instance list when its own server key exists
		/// even if the instance-names key lacks it.
		/// </summary>
		const string StdSQLInstanceName = "SQLExpress";
		/// <summary>
		/// Instance name whose release is kept apart in OCTAcadSQLServerVersion when the registry
		/// is scanned.
		/// </summary>
		const string OCTAcadSQLInstanceName = "SQLOCTAcad";

		// registry keys etc.
		const string REG_SQLInstanceNames = @"SOFTWARE\\Microsoft\\Microsoft SQL Server\\Instance Names\\SQL";
		/// <summary>
		/// Base key; the express instance name is appended to it to test whether that instance is
		/// installed.
		/// </summary>
		const string REG_SQLServer = @"SOFTWARE\\Microsoft\\Microsoft SQL Server\\";
		/// <summary>
		/// Format string: {0} takes an instance name, giving the key whose CurrentVersion value
		/// holds that instance's version string.
		/// </summary>
		const string REG_SpecialInstance = @"SOFTWARE\\Microsoft\\Microsoft SQL Server\\{0}\MSSQLServer\CurrentVersion";
		const string REGKEY_CurrentVersion = "CurrentVersion";

		/// <summary>
		/// Application name handed to the IOP parameters in InitIOP.
		/// </summary>
		private const string AppName = "OCTAcad 25";
		/// <summary>
		/// Feature ID whose permission IsOCADLicenced checks once IOP is initialized.
		/// </summary>
		public
		static IOPFunctionID OCAD_IOP_ID = IOPFunctionID.OCAD2018;

		#endregion

		// member variables
		string server = "";
		/// <summary>
		/// Database name; it is embedded in bracketed SQL identifiers with ']' doubled, and it also
		/// names the backup file.
		/// </summary>
		string database = "";
		/// <summary>
		/// Non-zero selects integrated Windows security; zero selects the SQL login in user and
		/// password.
		/// </summary>
		int trusted = 0;
		string user = "";
		string password = "";
		/// <summary>
		/// Set by ReadData from the settings table and returned by GetProgramPath; empty until
		/// then.
		/// </summary>
		string appBasePath = "";
		/// <summary>
		/// Data folder found by GetDataPathForNewInst with mustExist set; empty until ReadData
		/// succeeds.
		/// </summary>
		string appDataPath = "";
		string appLibraryPath = "";
		/// <summary>
		/// Database release version read by ReadData; it also becomes part of the backup file name.
		/// </summary>
		string dbVersion = "";
		/// <summary>
		/// Shared open connection. Null means no successful SetConnection yet, or the last attempt
		/// failed, and most database methods then return -1.
		/// </summary>
		SqlConnection connection = null;
		/// <summary>
		/// True only after this instance has initialized the IOP singleton, so ClearAll exits it
		/// just once.
		/// </summary>
		bool initIOP = false;
		string backupDirectory = "";
		string backupFile = "";
		/// <summary>
		/// Version subkey and folder names; CopyFromPrevious, GetIOPFilename and
		/// GetDataPathForNewInst build registry paths and data folders from these two strings.
		/// </summary>
		string currentVersion = "25";
		string previousVersion = "24";
		/// <summary>
		/// Cached result of ReadDatabaseRights, refreshed on every new connection.
		/// </summary>
		bool hasRightsToExecuteScripts = false;
		/// <summary>
		/// Main releases of locally installed instances, sorted ascending. Null means the registry
		/// has not been scanned since the last reset.
		/// </summary>
		List<double> localSQLServerVersion = null;
		/// <summary>
		/// Main release of the connected server, such as 15 or 10.5; 0 when not connected or
		/// unknown.
		/// </summary>
		double sqlServerVersion = 0;
		/// <summary>
		/// Main release of the instance named by OCTAcadSQLInstanceName, or 0 if that instance was
		/// not found.
		/// </summary>
		double OCTAcadSQLServerVersion = 0;

		#region Ctor, Dtor, IDispose

		/// <summary>
		/// Does no work; every setting arrives later through SetConnection.
		/// </summary>
		public Helper()
		{
			return;
		}

		~Helper()
		{
			// Passes false, so the finalizer never runs ClearAll and never touches the connection
			// or the IOP singleton from the finalizer thread.
			Dispose(false);
		}

		#region Dispose-Pattern

		private bool disposed = false;

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
			// Makes repeated Dispose calls harmless.
			if (disposed)
			{
				return;
			}

			if (disposing)
			{
				// Managed resources are released only on the explicit Dispose path.
				ClearAll();
			}

			disposed = true;
		}

		/// <summary>
		/// Releases the connection and the IOP session and blanks the cached values. It does not
		/// set disposed, so after CleanUpDll the object can be set up again with SetConnection.
		/// </summary>
		private void ClearAll()
		{
			if (connection != null)
			{
				connection.Close();
				connection.Dispose();
				connection = null;
			}
			if (initIOP)
			{
				// Exits the singleton only if this instance initialized it.
				IOPConnection.Instance.Exit(false);
				initIOP = false;
			}

			server = "";
			database = "";
			trusted = 0;
			user = "";
			password = "";
			backupFile = "";
			backupDirectory = "";
			appBasePath = "";
			appDataPath = "";
			appLibraryPath = "";
			dbVersion = "";
			hasRightsToExecuteScripts = false;
			sqlServerVersion = 0;

			// Sets the scan list to null, so the next SQL Server query scans the registry again.
			ResetSQLServerInformation();
		}
		#endregion

		#endregion

		#region Copy previous version

		/* CleanupNulls
		 * In VB6 Strings were fixed length buffers filled up with \0.
		 * Since .NET cannot guess this length, the first \0 is a String delimiter.
		 */
		private string CleanupNulls(string sourceString)
		{
			// Null and empty both return "", so callers never get null from this method.
			if ((sourceString == null) || (sourceString.Length == 0))
			{
				return "";
			}

			// Removes NUL characters from both ends, and TrimEnd with null then removes trailing
			// whitespace; "abc \0\0" becomes "abc".
			sourceString = sourceString.Trim((Char)0);

			return sourceString.TrimEnd((char[])null);
		}

		// join two registry key names with exactly one backslash between them
		private string CombineKeys(string key1, string key2)
		{
			string result;

			// Joins the two keys with one backslash. Example: "A\" + "\B" drops one slash to give
			// "A\B", and "A" + "B" gains one to give "A\B".
			if (string.IsNullOrEmpty(key1))
				result = key2;
			else if (string.IsNullOrEmpty(key2))
				result = key1;
			else if ((key1.EndsWith(@"\") && !key2.StartsWith(@"\")) || (!key1.EndsWith(@"\") && key2.StartsWith(@"\")))
				result = key1 + key2;
			else if (!key1.EndsWith(@"\") && !key2.StartsWith(@"\"))
				result = key1 + @"\" + key2;
			else
				result = key1.Substring(0, key1.Length - 1) + key2;

			return result;
		}

		// open a key of the 64 bit registry view under HKEY_LOCAL_MACHINE
		private bool OpenRegKey64(string keyName, out UIntPtr hKey)
		{
			// Zero is returned as the handle when the open fails, so callers can test the handle
			// before closing it.
			hKey = UIntPtr.Zero;
			// KEY_QUERY_VALUE | KEY_WOW64_64KEY
			return NativeMethods.RegOpenKeyEx(NativeMethods.HKEY_LOCAL_MACHINE, keyName, 0, 0x0001 | 0x0100, out hKey) == 0;
		}

		// read a string value of an opened 64 bit registry key
		private string GetRegValue64(UIntPtr hKey, string valueName)
		{
			RegistryValueKind kind = RegistryValueKind.Unknown;
			uint size = 1024;
			StringBuilder value = new StringBuilder(1024);

			// The return code is not checked, so a failed query hands back whatever the builder
			// holds; it starts empty.
			NativeMethods.RegQueryValueEx(hKey, valueName, IntPtr.Zero, ref kind, value, ref size);

			return value.ToString();
		}

		// enumerate the value names of an opened 64 bit registry key
		private string[] GetValueNames64(UIntPtr hKey)
		{
			List<string> names = new List<string>();
			int result = 0;
			uint index = 0;

			// Enumeration stops at the first non-zero result, which the Win32 API also returns
			// once every index has been read.
			while (result == 0)
			{
				RegistryValueKind kind = RegistryValueKind.Unknown;
				// The sizes are in-out arguments that the call overwrites, so they are reset to
				// the buffer capacity before each index.
				uint nameSize = 1024;
				uint dataSize = 1024;
				StringBuilder data = new StringBuilder(1024);
				StringBuilder name = new StringBuilder(1024);

				result = NativeMethods.RegEnumValue(hKey, index++, name, ref nameSize, IntPtr.Zero, ref kind, data, ref dataSize);
				if (result == 0)
				{
					names.Add(name.ToString());
				}
			}

			return names.ToArray();
		}

		// return 1 if successfull, 0 if failed
		public int CopyFromPrevious()
		{
			// Opens the per-user application key for writing, because the current version's subkey
			// may have to be created beneath it.
			RegistryKey ocadKey = Registry.CurrentUser.OpenSubKey(@"Software\\Callavex+Solrotec GmbH\\OCTAcad\\", true);
			if (ocadKey == null)
			{
				// Returns 0 when there is no application key or no previous-version subkey; in
				// every other case it returns 1, even if nothing was copied.
				return 0;
			}

			RegistryKey previousVersionKey = ocadKey.OpenSubKey(previousVersion);
			if (previousVersionKey == null)
			{
				return 0;
			}

			RegistryKey currentVersionKey = ocadKey.OpenSubKey(currentVersion, true);
			if (currentVersionKey == null)
			{
				currentVersionKey = ocadKey.CreateSubKey(currentVersion);
				// A missing current-version key receives a full copy of the previous version's
				// tree.
				RecurseCopyKey(previousVersionKey, currentVersionKey);
			}
			else
			{
				// copy subkeys, that don't exist
				RegistryKey tmpKeyPrev = previousVersionKey.OpenSubKey("CADApp");
				// When the current version already exists, only four named subkeys are copied, and
				// only if absent. A subkey that already exists is left untouched, even if the
				// previous version holds extra values in it.
				RegistryKey tmpKey = null;

				if (tmpKeyPrev != null)
				{
					tmpKey = currentVersionKey.OpenSubKey("CADApp", true);
					if (tmpKey == null)
					{
						tmpKey = currentVersionKey.CreateSubKey("CADApp");
						RecurseCopyKey(tmpKeyPrev, tmpKey);
					}
				}

				tmpKeyPrev = previousVersionKey.OpenSubKey("DatabaseApp");
				if (tmpKeyPrev != null)
				{
					tmpKey = currentVersionKey.OpenSubKey("DatabaseApp", true);
					if (tmpKey == null)
					{
						tmpKey = currentVersionKey.CreateSubKey("DatabaseApp");
						RecurseCopyKey(tmpKeyPrev, tmpKey);
					}
				}

				tmpKeyPrev = previousVersionKey.OpenSubKey("LoginProfiles");
				if (tmpKeyPrev != null)
				{
					tmpKey = currentVersionKey.OpenSubKey("LoginProfiles", true);
					if (tmpKey == null)
					{
						tmpKey = currentVersionKey.CreateSubKey("LoginProfiles");
						RecurseCopyKey(tmpKeyPrev, tmpKey);
					}
				}

				tmpKeyPrev = previousVersionKey.OpenSubKey("ColorScheme");
				if (tmpKeyPrev != null)
				{
					tmpKey = currentVersionKey.OpenSubKey("ColorScheme", true);
					if (tmpKey == null)
					{
						tmpKey = currentVersionKey.CreateSubKey("ColorScheme");
						RecurseCopyKey(tmpKeyPrev, tmpKey);
					}
				}
			}
			return 1;
		}

		// helper for CopyFromPrevious
		private void RecurseCopyKey(RegistryKey sourceKey, RegistryKey destinationKey)
		{
			string[] values = sourceKey.GetValueNames();
			foreach (string value in values)
			{
				// Each value is written with its original kind, so string, DWORD and binary values
				// keep their registry type.
				Object tmpObj = sourceKey.GetValue(value);
				RegistryValueKind tmpKind = sourceKey.GetValueKind(value);
				destinationKey.SetValue(value, tmpObj, tmpKind);
			}

			string[] keyNames = sourceKey.GetSubKeyNames();
			foreach (string keyName in keyNames)
			{
				// CreateSubKey also opens an existing subkey, so matching values in the
				// destination are overwritten rather than duplicated.
				using (RegistryKey keyFrom = sourceKey.OpenSubKey(keyName))
				using (RegistryKey keyTo = destinationKey.CreateSubKey(keyName))
				{
					RecurseCopyKey(keyFrom, keyTo);
				}
			}
		}

		#endregion

		#region Path Helper

		//  Combine basePath and subPath -> defaultPath
		//  will be expanded to @"x:\path\subPath"
		//    basePath = @"x:\path"
		//    subPath  = @"\abc"
		//
		//  c# equivalent:   Path.Combine(basePath,subPath)
		private string Combine(string basePath, string subPath)
		{
			// An empty subPath returns basePath unchanged.
			if (string.IsNullOrEmpty(subPath))  // subPath empty -> exit
				return basePath;

			if (string.IsNullOrEmpty(basePath))  // basePath empty -> return subPath unchanged
				return subPath;

			// Every leading backslash is removed, because Path.Combine returns a rooted second
			// argument on its own and would drop basePath.
			if (!string.IsNullOrEmpty(subPath) && subPath.StartsWith(@"\"))  // remove leading "\" from subPath
				while (!string.IsNullOrEmpty(subPath) && subPath.StartsWith(@"\"))
					subPath = subPath.Substring(1);

			return Path.Combine(basePath, subPath);
		}

		//  returns true if it is a UNC path
		//
		//  example x:\path\file.txt -> false
		//          \\\\path\\file.txt   -> true
		private bool IsUNCPath(string path)
		{
			// Any path that starts with a backslash and has no colon counts, so "\abc" is treated
			// as UNC as well.
			if (!String.IsNullOrEmpty(path) && path.StartsWith(@"\") && !path.Contains(":"))
				return true;

			return false;
		}

		//  returns true if it is a mapped path
		//
		//  example x:\path\file.txt -> true
		//          z:path\file.txt  -> true
		//          \\\\path\\file.txt   -> false
		private bool IsMappedPath(string path)
		{
			// True when a colon sits at index 1, as in a drive letter, so "z:path" counts too.
			if (!String.IsNullOrEmpty(path) && !path.StartsWith(@"\") && (path.IndexOf(":") == 1))
				return true;

			return false;
		}

		//  returns true if a path starts with a certain fullPath
		//  ignores last backslashes at the end
		//
		//  example 1:  path=@"x:\qualavio\octacad" and fullPath=@"x:\qualavio\octacad\"      	    -> return true
		//  example 2:  path=@"x:\qualavio\octacad\" and fullPath=@"x:\qualavio\octacad\13"        -> return true
		//  example 3:  path=@"d:\Program Files\" and fullPath=@"D:\Program Files\OCTAcad\25\"    -> return true
		//  example 4:  path=@"c:\Program Files\" and fullPath=@"D:\PROGRAM FILES\OCTAcad\25\"   -> return false
		private bool StartsFullpathWithPath(string path, string fullPath)
		{
			// Neither argument may be null, since EndsWith is called on both.
			if (path.EndsWith(@"\")) path = path.Substring(0, path.Length - 1);
			if (fullPath.EndsWith(@"\")) fullPath = fullPath.Substring(0, fullPath.Length - 1);

			// A drive path never matches a path without a drive letter.
			if (IsMappedPath(path) != IsMappedPath(fullPath))
				return false;

			if (path.Length > fullPath.Length)
				return false;

			// The prefix comparison ignores case, which makes example 3 match despite "d:" and
			// "D:".
			if (string.Compare(path, 0, fullPath, 0, path.Length, true) == 0)
				return true;

			return false;
		}

		/// <summary>
		/// Resolves path against basePath; the checks run in order, so an absolute or UNC path wins
		/// before any relative form is tried.
		/// </summary>
		private string GetFullPath(string path, string basePath)
		{
			// if path is empty -> return base path
			if (string.IsNullOrEmpty(path))
				return basePath;
			
			// if basePath is empty -> return path
			if (string.IsNullOrEmpty(basePath))
				return path;

			// Trailing whitespace is trimmed first, so padded values read from the database still
			// combine correctly.
			path = path.TrimEnd();
			basePath = basePath.TrimEnd();

			// remove last backslash from basePath
			if (basePath.EndsWith(@"\"))
				basePath = basePath.Substring(0, basePath.Length - 1);

			// if path contains ":" or starts with @"\\" -> return path
			if (path.Contains(":") || path.StartsWith(@"\\"))
				return path;

			// path starts with @".\" -> combine basePath with path without @".\" 
			if (path.StartsWith(@".\"))
				return Combine(basePath, path.Substring(2));

			//  path starts with @"\" -> combine basePath with path without @"\"
			//  example: c# equivalent:
			//    basePath=@"x:\path\abc\"    + path=@"\xyz" -> return @"x:\path\abc\xyz"
			//    basePath=@"x:\path\abc\"    + path=@"\xyz\" -> return @"x:\path\abc\xyz\"
			if (path.StartsWith(@"\"))
			{
				if (path.Length > 1)
					return Combine(basePath, path.Substring(1));
				
				// A lone "\" is returned as it is, not joined to basePath.
				return path;
			}

			//  combine basePath with path
			//  example: c# equivalent:
			//  basePath=@"x:\path\abc\"  + path=@"xyz"   -> return @"x:\path\abc\xyz"
			//  basePath=@"x:\path\abc\"  + path=@"xyz\"  -> return @"x:\path\abc\xyz\"
			return Combine(basePath, path);
		}

		#endregion

		#region Database Connection

		// return 1 cancel
		// return -1 error
		private int TestConnection()
		{
			// Returns 1 when a connection already exists, because it is not tested again. A fresh
			// open returns 0 and a failed one -1; SetConnection always clears the connection
			// first, so from there only 0 or -1 come back.
			int rtValue = 1;

			if (connection == null)
			{
				connection = new SqlConnection();

				string cmdText;
				hasRightsToExecuteScripts = false;
				sqlServerVersion = 0;

				try
				{
					// Integrated security leaves out user and password; otherwise the stored SQL
					// login is used.
					if (trusted != 0)
						cmdText = new SqlConnectionStringBuilder { DataSource = server, InitialCatalog = database, IntegratedSecurity = true }.ConnectionString;
					else
						cmdText = new SqlConnectionStringBuilder { DataSource = server, InitialCatalog = database, UserID = user, Password = password }.ConnectionString;
					connection.ConnectionString = cmdText;

					connection.Open();

					rtValue = 0;

					// Rights and server release are read only after the open succeeds, since both
					// queries run on this connection.
					hasRightsToExecuteScripts = ReadDatabaseRights();
					sqlServerVersion = ReadSqlServerVersion();
				}
				catch (Exception ex)
				{
					// Any failure leaves the connection null, which the database methods treat as
					// not connected.
					connection.Dispose();
					connection = null;
					rtValue = -1;
					hasRightsToExecuteScripts = false;
					sqlServerVersion = 0;
					MessageBox.Show(ex.ToString(), "ISHelper.TestConnection()");
				}
			}

			return rtValue;
		}

		private bool ReadDatabaseRights()
		{
			bool rtValue = false;

			if (connection == null)
				return false;

			string txt = "SELECT\tIS_SRVROLEMEMBER('DbCreator') AS DbCreator, " +
							"IS_SRVROLEMEMBER('SysAdmin') AS SysAdmin, " +
							"IS_MEMBER ('db_owner') AS db_owner";

			SqlDataReader myReader = null;
			try
			{
				SqlCommand myCommand = connection.CreateCommand();
				if (myCommand != null)
				{
					myCommand.CommandText = txt;

					myReader = myCommand.ExecuteReader();

					if (myReader != null && myReader.Read() && myReader.HasRows)
					{
						// Membership in any one of the three roles is enough. A NULL column makes
						// the int cast throw, which is caught and leaves false.
						rtValue = (((int)myReader["db_owner"] == 1) || ((int)myReader["DbCreator"] == 1) || ((int)myReader["SysAdmin"] == 1));
					}
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(txt + "\n\n" + ex.ToString(), "ISHelper.ReadDatabaseRights()");
			}
			finally
			{
				if (myReader != null)
					myReader.Dispose();
			}

			return rtValue;
		}

		// append _appPath with subfolder for newly created instances
		private string GetDataPathForNewInst(string _appPath, bool mustExist)
		{
			// With mustExist false the result depends only on the path text. With true it searches
			// older versions for a data folder that really exists.
			string appPath = CleanupNulls(_appPath);
			string dataPath = appPath;

			string tmp = "";
			string commonAppDataPath = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);
			string commonAppDataPath_x86 = commonAppDataPath;
			string pubFolder = Environment.GetEnvironmentVariable("Public");

			// Builds both program-files roots. "C:\Program Files" gains " (x86)", and "C:\Program
			// Files (x86)" loses 5 characters, or 6 with a trailing backslash, and is trimmed to
			// "C:\Program Files".
			if (!commonAppDataPath_x86.Contains("(x86)") && !commonAppDataPath_x86.Contains("(X86)"))
				commonAppDataPath_x86 += " (x86)";

			if (commonAppDataPath.Contains("(x86)") || commonAppDataPath.Contains("(X86)"))
				commonAppDataPath = commonAppDataPath.Substring(0, commonAppDataPath.Length - (commonAppDataPath.EndsWith(@"\") ? 6 : 5)).TrimEnd();


			// Only programs installed under a program-files root are moved to the public documents
			// tree; any other path is its own data path.
			if (StartsFullpathWithPath(commonAppDataPath_x86, appPath) || StartsFullpathWithPath(commonAppDataPath, appPath))
			{
				if (appPath.EndsWith(@"\"))
					appPath = appPath.Substring(0, appPath.Length - 1);	// remove end slash

				int p2 = appPath.LastIndexOf(@"\");
				// Needs a backslash past index 4, so a folder sitting directly on a drive root
				// keeps its own path.
				if (p2 > 4)
				{
					try
					{
						tmp = pubFolder;
						tmp = Combine(tmp, @"Documents");
					}
					catch (Exception)
					{
						tmp = "";
					}

					if (string.IsNullOrEmpty(tmp)) tmp = @"C:\Users\Public\Documents";
					tmp = Combine(tmp, @"QUALAVIO\OCTAcad");

					dataPath = Combine(tmp, currentVersion);
					// The last segment of the program path becomes the data subfolder; "C:\Program
					// Files\App" maps to the public documents tree under currentVersion\App.
					dataPath = Combine(dataPath, appPath.Substring(p2 + 1));
					// if it must exist, we schould find the previous version directory
					if (mustExist && (string.Compare(dataPath, _appPath, true) != 0))
					{
						// With previousVersion "24" the search tries the current folder and then
						// 24, 23 and so on down to 13. A folder counts only if it holds CAD,
						// Bitmaps and Users; if none does, the result falls back to the original
						// _appPath.
						Int32 version = Convert.ToInt32(previousVersion);
						while (!Directory.Exists(dataPath) ||
							!Directory.Exists(Combine(dataPath, "CAD")) ||
							!Directory.Exists(Combine(dataPath, "Bitmaps")) ||
							!Directory.Exists(Combine(dataPath, "Users")))
						{
							if (version >= 13)
							{
								dataPath = Combine(tmp, version.ToString());
								dataPath = Combine(dataPath, appPath.Substring(p2 + 1));
								version--;
							}
							else
							{
								dataPath = _appPath;
								break;
							}
						}
					}
				}
			}

			return dataPath;
		}

		//  GetDataPathForNewInst
		//
		public string GetDataPathForNewInst(string _appPath)
		{
			return GetDataPathForNewInst(_appPath, false);
		}

		public string GetDatabaseVersion()
		{
			return dbVersion;
		}

		// return >= 0 on success
		public int ReadData()
		{
			// Returns 0 when a row was read, 1 when the table has no rows, and -1 with no
			// connection or on error.
			int rtValue = 1;

			if (connection == null)
			{
				return -1;
			}

			// Reads only the first row of the settings table. The database name is bracketed with
			// ']' doubled so that it stays one identifier.
			string txt = "SELECT [appBasePath],[libraryBasePath],[databaseReleaseVersion] FROM [" + database.Replace("]", "]]") + "].[dbo].[appSystemSettings]";
			SqlDataReader myReader = null;

			try
			{
				SqlCommand myCommand = connection.CreateCommand();
				if (myCommand != null)
				{
					myCommand.CommandText = txt;

					myReader = myCommand.ExecuteReader();

					if (myReader != null && myReader.Read() && myReader.HasRows)
					{
						dbVersion = (string)myReader["databaseReleaseVersion"];
						dbVersion = dbVersion.TrimEnd();

						appBasePath = (string)myReader["appBasePath"];
						appBasePath = appBasePath.TrimEnd();

						appLibraryPath = (string)myReader["libraryBasePath"];
						appLibraryPath = appBasePath.TrimEnd();

						// A relative library path is resolved against the program path; "\Library"
						// with "D:\App" gives "D:\App\Library".
						appLibraryPath = GetFullPath((string)myReader["libraryBasePath"], appBasePath);
						// Searches for an existing data folder; this probes the file system and
						// may fall back to appBasePath.
						appDataPath = GetDataPathForNewInst(appBasePath, true);

						rtValue = 0;
					}
				}
			}
			catch (Exception ex)
			{
				rtValue = -1;
				MessageBox.Show(txt + "\n\n" + ex.ToString(), "ISHelper.ReadData()");
			}
			finally
			{
				if (myReader != null)
					myReader.Dispose();
			}
			return rtValue;
		}

		public string GetProgramPath()
		{
			// Returns "" until ReadData has succeeded, and again after ClearAll.
			return appBasePath;
		}

		public string GetDataPath()
		{
			return appDataPath;
		}

		public string GetLibraryPath()
		{
			return appLibraryPath;
		}

		// return 1 if the database contains tables, 0 if it has none, -1 on error
		public int IsDatabaseEmpty()
		{
			// Needs the connection from SetConnection; with none, CreateCommand on null throws
			// inside the try, and the method returns -1.
			int rtValue = 1;

			string txt = @"select * from [" + database.Replace("]", "]]") + "].sys.tables";

			SqlDataReader myReader = null;

			try
			{
				SqlCommand myCommand = connection.CreateCommand();
				if (myCommand != null)
				{
					myCommand.CommandText = txt;

					myReader = myCommand.ExecuteReader();

					// Any row in sys.tables gives 1, so 0 means the database has no user tables.
					if (myReader != null && myReader.Read() && myReader.HasRows)
					{
						rtValue = 1;
					}
					else
					{
						rtValue = 0;
					}
				}
			}
			catch (Exception ex)
			{
				rtValue = -1;
				MessageBox.Show(txt + "\n\n" + ex.ToString(), "ISHelper.IsDatabaseEmpty()");
			}
			finally
			{
				if (myReader != null)
					myReader.Dispose();
			}

			return rtValue;
		}

		#endregion  // section End Database Connection

		#region IOP / Licensing

		// Init IOP
		private bool InitIOP(string appPath, string appVersion, string appLang)
		{
			// Once initialized, the singleton is not configured again for later calls.
			if (initIOP)
			{
				return true;
			}

			try
			{
				// get iop data file: CurrentVersion first, than PreviousVersion
				string path = GetIOPFilename(appPath);

				if(string.IsNullOrEmpty(path))
                {
					MessageBox.Show(string.Format("IOP file is empty!\nPath: {0}", appPath), "OCTAcad: ISHelper.InitIOP()");
					return false;
				}

				// IOP Object
				IOPConnection.Instance.Parameter.AppID = ApplicationID.APP_OCAD_April;
				IOPConnection.Instance.Parameter.AppName = AppName;
				IOPConnection.Instance.Parameter.AppVersion = appVersion;
				IOPConnection.Instance.Parameter.AppPath = appPath;
				IOPConnection.Instance.Parameter.ServiceUrl = "http://iop.qualavio.example/";
				IOPConnection.Instance.Parameter.UserLanguage = appLang;
				IOPConnection.Instance.Parameter.LocalStateFile = path;
				IOPConnection.Instance.Parameter.NewsLocalDownloadPath = "";
				IOPConnection.Instance.Parameter.CheckForNews = false;

				// A failed initialization leaves initIOP false, so the next license check tries
				// again.
				initIOP = IOPConnection.Instance.Initialize();

				if(!initIOP)
					MessageBox.Show("Init IOP failed!", "OCTAcad: ISHelper.InitIOP()");

			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, "OCTAcad: ISHelper.InitIOP()");
			}

			return initIOP;
		}

		public string GetIOPFilename(string _appPath)
		{
			string machineName = System.Environment.MachineName;
			if (string.IsNullOrEmpty(machineName))
			{
				MessageBox.Show("Error: machine name empty!");
				return "";
			}

			// Prefers an IOP file named after the machine in the program folder, such as
			// <appPath>\IOP\<machine>.data.
			string appPath = CleanupNulls(_appPath);
			String path = Combine(appPath,@"IOP");
			path = Combine(path, machineName + @".data");

			if (File.Exists(path))
			{
				return path;
			}

			string pubFolder = Environment.GetEnvironmentVariable("Public");

			string tmp = "";

			try
			{
				tmp = pubFolder;
				tmp = Combine(tmp, @"Documents");
			}
			catch (Exception)
			{
				tmp = "";
			}

			if (string.IsNullOrEmpty(tmp)) tmp = @"C:\Users\Public\Documents";

			string previousPath = Combine(tmp, string.Format(@"QUALAVIO\OCTAcad\{0}\IOP", previousVersion));
			previousPath = Combine(previousPath, machineName + @".data");

			path = Combine(tmp, string.Format(@"QUALAVIO\OCTAcad\{0}\IOP", currentVersion));
			string newPath = Combine(path, machineName + @".data");

			try
			{
				// Copies the previous version's state file into the current version's folder only
				// when the new file is still missing, so an existing current file is never
				// overwritten.
				if (File.Exists(previousPath) && !File.Exists(newPath))
				{
					if (!Directory.Exists(path))
					{
						Directory.CreateDirectory(path);
					}
					File.Copy(previousPath, newPath);
				}
			}
			catch (Exception)
			{
			}

			// The current-version path is returned even if no file exists there yet, and copy
			// errors are swallowed.
			return newPath;
		}

		public int IsOCADLicenced(string _appPath, string _appVersion, string _appLang)
		{
			try
			{
				// Parameters are cleaned and checked only while IOP is not yet initialized. Later
				// calls skip them and reuse the session.
				if (!initIOP)
				{
					string appPath = CleanupNulls(_appPath);
					string appVersion = CleanupNulls(_appVersion);
					string appLang = CleanupNulls(_appLang);

					if (string.IsNullOrEmpty(appPath) || string.IsNullOrEmpty(appVersion) || string.IsNullOrEmpty(appLang))
					{
						MessageBox.Show(string.Format("Parameter for InitIOP not valid!\nPath: {0}\nAppVersion: {1}\nAppLanguage: {2}", _appPath, _appVersion, _appLang), "OCTAcad: ISHelper.IsOCADLicenced()");
					}
					else
					{
						initIOP = InitIOP(appPath, appVersion, appLang);
					}
				}

				// Returns 1 only with an initialized session that grants OCAD_IOP_ID; a failure or
				// a missing permission gives 0.
				if (initIOP && IOPConnection.Instance.HasPermission(OCAD_IOP_ID, false))
				{
					return 1;
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, "OCTAcad: ISHelper.IsOCADLicenced()");
			}
			return 0;
		}

		#endregion

		#region SQL release

		// get the name of the highter SQl Server release
		private string GetSQLRelease(double mainRelease)
		{
			// 7.0
			if (mainRelease <= 6)
				return "";
			else if (mainRelease == 7)
				return "7";
			else if (mainRelease == 8)
				return "8";
			else if (mainRelease == 9)
				return "2005";
			else if (mainRelease == 10)
				return "2008";
			else if (mainRelease == 10.5)
				return "2008 R2";
			else if (mainRelease == 11)
				return "2012";
			else if (mainRelease == 12)
				return "2014";
			else if (mainRelease == 13)
				return "2016";
			else if (mainRelease == 14)
				return "2017";
			else if (mainRelease == 15)
				return "2019";
			else if (mainRelease == 16)
				return "2022";
			else if (mainRelease >= 17)
				return "> 2022";
			else return "";
		}

		// GetSQLMainRelease
		private double GetSQLMainRelease(int release)
		{
			// 7.0
			if (release <= 6)
				return 0;
			else if (release == 7)
				return 7;
			else if (release == 8)
				return 8;
			else if (release == 2005)
				return 9;
			else if (release == 2008)
				return 10;
			else if (release == 2009 || release == 20082)
				return 10.5;
			else if (release == 2012)
				return 11;
			else if (release == 2014)
				return 12;
			else if (release == 2016)
				return 13;
			else if (release == 2017)
				return 14;
			else if (release == 2019)
				return 15;
			else if(release == 2022)
			{
				return 16;
			}
			else if (release > 2022)
			{
				return 17;
			}
			return 0;
		}

		// GetSQLServerMainRelease
		private double GetSQLServerMainRelease(string serverVersionString)
		{
			// Maps the start of a product version string to a main release: "15.0.2000.5" gives 15
			// and "10.50.1600.1" gives 10.5. The "10.0" and "10.5" tests need four characters to
			// tell those two apart.
			if (string.IsNullOrEmpty(serverVersionString))
				return 0;
			else if (serverVersionString.Substring(0, 1) == "7")
				return 7;
			else if (serverVersionString.Substring(0, 1) == "8")
				return 8;
			else if (serverVersionString.Substring(0, 2) == "9.")
				return 9;
			else if (serverVersionString.Substring(0, 4) == "10.0")
				return 10;
			else if (serverVersionString.Substring(0, 4) == "10.5")
				return 10.5;
			else if (serverVersionString.Substring(0, 3) == "11.")
				return 11;
			else if (serverVersionString.Substring(0, 3) == "12.")
				return 12;
			else if (serverVersionString.Substring(0, 3) == "13.")
				return 13;
			else if (serverVersionString.Substring(0, 3) == "14.")
				return 14;
			else if (serverVersionString.Substring(0, 3) == "15.")
				return 15;
			else if (serverVersionString.Substring(0, 3) == "16.")
				return 16;
			else if (Convert.ToInt32(serverVersionString.Substring(0, 2)) > 16)
			{
				return 17;
			}
			return 0;
		}

		// ReadSqlServerVersion
		private double ReadSqlServerVersion()
		{
			if (connection == null)
			{
				return 0;
			}

			SqlDataReader myReader = null;
			string txt = @"SELECT SERVERPROPERTY('productversion') as version";

			try
			{
				SqlCommand myCommand = connection.CreateCommand();
				if (myCommand != null)
				{
					myCommand.CommandText = txt;

					myReader = myCommand.ExecuteReader();

					if (myReader != null && myReader.Read() && myReader.HasRows)
					{
						// Returns from inside the try; the finally still disposes the reader.
						return GetSQLServerMainRelease((string)myReader["version"]);
					}
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(txt + "\n\n" + ex.ToString(), "ISHelper.ReadSqlServerVersion()");
			}
			finally
			{
				if (myReader != null)
					myReader.Dispose();
			}
			return 0;
		}

		// ExamineLocalSQLServers64
		//
		// Registry in Win64 is under 
		//     .../Wow64node/...
		// So there are two registries, a 32 bit one and a 64 bit one. We have to examine both

		private void ExamineLocalSQLServers64()
		{
			UIntPtr regSQLInstanceNames64 = UIntPtr.Zero;
			UIntPtr regSQLServer64 = UIntPtr.Zero;
			UIntPtr regSpecialInstance64 = UIntPtr.Zero;
			List<string> instanceNames = new List<string>();

			try
			{
				// Reads the 64-bit registry view through the Win32 flag, which the managed
				// Registry API of a 32-bit process does not reach.
				if (OpenRegKey64(REG_SQLInstanceNames, out regSQLInstanceNames64))
				{
					instanceNames.AddRange(GetValueNames64(regSQLInstanceNames64));
				}

				if (OpenRegKey64(REG_SQLServer + "SQLExpress", out regSQLServer64))
				{
					if (!instanceNames.Contains(StdSQLInstanceName))
						instanceNames.Add(StdSQLInstanceName);
				}

				double release;

				foreach (string instance in instanceNames)
				{
					// Each instance's CurrentVersion key is closed right after its value is read;
					// only the two outer handles are left to the finally.
					if (OpenRegKey64(string.Format(REG_SpecialInstance, instance), out regSpecialInstance64))
					{
						string ver = GetRegValue64(regSpecialInstance64, REGKEY_CurrentVersion);

						if (regSpecialInstance64 != UIntPtr.Zero)
							NativeMethods.RegCloseKey(regSpecialInstance64);

						release = GetSQLServerMainRelease(ver);
						// Releases below 7, including the 0 returned for unrecognized strings, are
						// left out of the local list.
						if (release >= 7) localSQLServerVersion.Add(release);

						if (string.Compare(instance, OCTAcadSQLInstanceName, StringComparison.CurrentCultureIgnoreCase) == 0)
						{
							OCTAcadSQLServerVersion = GetSQLServerMainRelease(ver);
						}
					}
				}

				localSQLServerVersion.Sort();
			}
			catch (Exception)
			{
				// Any exception ends the scan quietly and keeps the versions found so far.
				return;
			}
			finally
			{
				if (regSQLInstanceNames64 != UIntPtr.Zero)
					NativeMethods.RegCloseKey(regSQLInstanceNames64);
				if (regSQLServer64 != UIntPtr.Zero)
					NativeMethods.RegCloseKey(regSQLServer64);
				instanceNames.Clear();
			}
		}

		// ExamineLocalSQLServersStd
		//
		// Scan the Registry without win64 flags
		private void ExamineLocalSQLServersStd()
		{
			List<string> instanceNames = new List<string>();

			// Uses the process's own registry view; the same instances may also turn up in the
			// 64-bit scan, which only adds duplicates to a list whose maximum is used.
			using (RegistryKey tmpKey = Registry.LocalMachine.OpenSubKey(REG_SQLInstanceNames))
			{
				if (tmpKey != null)
				{
					instanceNames.AddRange(tmpKey.GetValueNames());
				}
			}

			using (RegistryKey tmpKey2 = Registry.LocalMachine.OpenSubKey(REG_SQLServer + "SQLExpress"))
			{
				if (tmpKey2 != null)
				{
					if (!instanceNames.Contains(StdSQLInstanceName))
						instanceNames.Add(StdSQLInstanceName);
				}
			}

			double release;

			foreach (string instance in instanceNames)
			{
				RegistryKey tmpKey3 = Registry.LocalMachine.OpenSubKey(string.Format(REG_SpecialInstance, instance), false);
				try
				{
					if (tmpKey3 != null)
					{
						string version = (string)tmpKey3.GetValue(REGKEY_CurrentVersion, "");

						release = GetSQLServerMainRelease(version);

						if (release >= 7) localSQLServerVersion.Add(release);

						if (string.Compare(instance, OCTAcadSQLInstanceName, StringComparison.CurrentCultureIgnoreCase) == 0)
						{
							OCTAcadSQLServerVersion = GetSQLServerMainRelease(version);
						}
					}
				}
				finally
				{
					if (tmpKey3 != null)
						tmpKey3.Dispose();
				}
			}

			instanceNames.Clear();
		}

		// ExamineLocalSQLServers
		private void ExamineLocalSQLServers()
		{
			// The scan runs once; later calls reuse the list until ResetSQLServerInformation sets
			// it to null.
			if (localSQLServerVersion != null)
				return;

			localSQLServerVersion = new List<double>();

			ExamineLocalSQLServersStd();

			// A 64-bit process already sees the 64-bit view through the managed scan, so the
			// native scan runs only in a 32-bit process.
			if (IntPtr.Size != 8)
				ExamineLocalSQLServers64();

			// Ascending order places the highest release last, where
			// GetHighestLocalSQLServerVersion reads it.
			localSQLServerVersion.Sort();
		}

		// return 1 if user has rights to execute db-scripts
		//
		// return 0 if false
		public int HasRightsToExecuteScripts()
		{
			// Reflects the last connection attempt; without a connection it is 0.
			return (hasRightsToExecuteScripts) ? 1 : 0;
		}

		// get rid of SQL server version information
		public void ResetSQLServerInformation()
		{
			OCTAcadSQLServerVersion = 0;

			if (localSQLServerVersion != null)
			{
				localSQLServerVersion.Clear();
				localSQLServerVersion = null;
			}
		}

		// return SQL Server release as string, that is installed locally
		// returns an empty string on failure
		public string GetHighestLocalSQLServerVersion()
		{
			ExamineLocalSQLServers();

			if (localSQLServerVersion == null || localSQLServerVersion.Count == 0)
			{
				return "";
			}

			// Example: a list of [10, 15] returns the label for 15.
			return GetSQLRelease(localSQLServerVersion[localSQLServerVersion.Count - 1]);
		}

		// GetRENLARELAcadInstanceSQLServerVersion
		//
		// get the SQL Server release that is installed as instance of 
		// OCTAcad.
		//
		// On failure return empty string
		public string GetRENLARELAcadInstanceSQLServerVersion()
		{
			ExamineLocalSQLServers();
			// Returns "" when that instance was not found, since its release stays 0.
			return GetSQLRelease(OCTAcadSQLServerVersion);
		}

		// return 1 if this database is installed on an approved SQL Server for this ISM version; otherwise (also for an invalid release) return -1
		public int IsValidSQLServerVersion(int release)          // Parameter release must be something like 2008
		{
			// cast to dobule
			double dRelease = GetSQLMainRelease(release);
			if (dRelease <= 6)
				return -1;

			return (sqlServerVersion >= dRelease) ? 1 : -1;
		}

		// return SQL Server release to connect to as string
		public string GetSQLServerVersionToConnectTo()
		{
			// Returns "" when no connection was made, since the release is then 0.
			return GetSQLRelease(sqlServerVersion);
		}

		public int SetConnection(string server, string database, int trusted, string user, string password)
		{
			// NUL padding is removed from each string argument before it is used in the connection
			// string.
			this.server = CleanupNulls(server);
			this.database = CleanupNulls(database);
			this.trusted = trusted;
			this.user = CleanupNulls(user);
			this.password = CleanupNulls(password);

			// close connection
			if (connection != null)
			{
				connection.Close();
				connection.Dispose();
				connection = null;
			}

			return TestConnection();
		}

		// return >=0 on success
		public int CreateUser(string userNamePara)
		{
			// The result is the row count of the last statement that succeeded. A SqlException
			// keeps that count, or the starting 1 if nothing ran, while other errors give -1.
			int rtValue = 1;

			if (connection == null)
			{
				return -1;
			}

			string txt = "";
			string userName = CleanupNulls(userNamePara);

			try
			{
				// The user name goes in as a parameter; the row IDs and other column values are
				// fixed literals.
				txt = "insert into appUsers (id,parentId,name,fullname,description,selectedWindowLayout,windowLayoutStartMode,showSubFolderData,showBubbleBar,themeStyle,themeColor,saveSettingsOnClose,showTooltips,alwaysShowPrototypeDrawingSelection,hideFinishedProjects,hideHiddenArticles,openDrawingOnDoubleClick,projectCopyPath,autoUpdate) VALUES ('99900000-9900-0000-0099-000000000002','99900000-0000-0000-0000-000000000099',@userName,N'',N'',N'',2,1,1,13,0,1,1,1,0,0,0,N'',1)";

				SqlCommand myCommand = connection.CreateCommand();
				myCommand.CommandText = txt;
				myCommand.Parameters.AddWithValue("@userName", userName);
				rtValue = myCommand.ExecuteNonQuery();

				txt = @"INSERT INTO appRightsGroupUsers (id,parentId,userId) VALUES ('99900000-9920-0000-0099-000000000002', '99900000-9910-0000-0098-000000000001', '99900000-9900-0000-0099-000000000002')";

				SqlCommand myCommand2 = connection.CreateCommand();
				myCommand2.CommandText = txt;
				rtValue = myCommand2.ExecuteNonQuery();

				txt = @"UPDATE susDependencies SET writeLevel = 90 WHERE objectId = '99900000-9920-0000-0099-000000000002'";
				SqlCommand myCommand3 = connection.CreateCommand();
				myCommand3.CommandText = txt;
				rtValue = myCommand3.ExecuteNonQuery();
			}
			catch (SqlException sqlEx)
			{
				MessageBox.Show(sqlEx.ToString(), "ISHelper.CreateUser()");
			}
			catch (Exception ex)
			{
				rtValue = -1;
				MessageBox.Show(txt + "\n\n" + ex.ToString(), "ISHelper.CreateUser()");
			}

			// errors while adding the role member are ignored
			try
			{
				SqlCommand myCommand = connection.CreateCommand();
				// On failure the earlier row count is returned.
				txt = "EXEC sp_addrolemember 'db_OCAD', @memberName";
				myCommand.CommandText = txt;
				myCommand.Parameters.AddWithValue("@memberName", userName);

				rtValue = myCommand.ExecuteNonQuery();
			}
			catch (Exception)
			{
				return rtValue;
			}

			return rtValue;
		}

		// return > 0 on success, return 0 on error
		public int BackupDatabase()
		{
			try
			{
				DateTime now = DateTime.Now;
				// File name pattern: <database>_#_<dbVersion>_#_YYYY-MM-DD_#_hh-mm-ss.bak, with
				// every part after the year padded to two digits.
				backupFile = string.Format(@"{0}_#_{1}_#_{2}-{3}-{4}_#_{5}-{6}-{7}.bak", database, dbVersion, now.Year, now.Month.ToString("D2"), now.Day.ToString("D2"), now.Hour.ToString("D2"), now.Minute.ToString("D2"), now.Second.ToString("D2"));

				// SMO opens its own connection from the stored settings, independent of the
				// SqlConnection field.
				Server srv = new Server();
				srv.ConnectionContext.ServerInstance = server;
				srv.ConnectionContext.DatabaseName = database;

				srv.ConnectionContext.LoginSecure = (trusted != 0);

				if (!srv.ConnectionContext.LoginSecure)
				{
					srv.ConnectionContext.Login = user;
					srv.ConnectionContext.Password = password;
				}

				// The file name holds no directory. The server's backup folder is recorded so that
				// GetBackupDirectory and GetBackupFile together can locate the file.
				backupDirectory = srv.BackupDirectory;

				Backup bkpDbFull = new Backup();

				bkpDbFull.Action = BackupActionType.Database;
				bkpDbFull.Incremental = false;
				// Initialize overwrites any existing backup sets in a file of the same name.
				// Incremental false makes this a full backup.
				bkpDbFull.Initialize = true;

				bkpDbFull.LogTruncation = BackupTruncateLogType.TruncateOnly;

				bkpDbFull.Database = database;

				BackupDeviceItem bdi = new BackupDeviceItem(backupFile, DeviceType.File);
				bkpDbFull.Devices.Add(bdi);

				bkpDbFull.SqlBackup(srv);
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message);
				return 0;
			}

			return 1;
		}

		public string GetBackupDirectory()
		{
			return backupDirectory;
		}

		// GetBackupFile
		public string GetBackupFile()
		{
			return backupFile;
		}

		public int CleanUpDll()
		{
			// Resets all state without marking the object disposed, so it can be configured again.
			ClearAll();
			return 0;
		}

		public int IsAcadRunning()
		{
			// Checks only processes on the local machine that match the name, given without its
			// extension.
			Process[] acadProcs = Process.GetProcessesByName("acad");
			if (acadProcs != null && acadProcs.Length > 0)
				return 1;
			else
				return 0;
		}

		public int IsRENLARELAcadRunning()
		{
			// Same check as IsAcadRunning, against a different process name.
			Process[] acadProcs = Process.GetProcessesByName("SuS.OCTAcad.Application");
			if (acadProcs != null && acadProcs.Length > 0)
				return 1;
			else
				return 0;
		}

		#endregion
	}
}
