/*
 * Runs Helper through IHelper against real registry keys, the Public environment variable,
 * temporary folders and child processes. Each test instance gets its own temporary folder. Dispose
 * releases the helper and then removes both registry trees, the Public variable and that folder,
 * so every test starts from the same empty state. Test parallelization is disabled because the
 * tests share registry keys, the Public variable and process names.
 */
using System;
using System.Diagnostics;
using System.IO;
using Examples;
using ISHelper;
using Microsoft.Win32;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The jobs of ISHelper.Helper that need no server, called through IHelper as an installer does.
/// Registry keys live in Mono's registry and are removed after each test.
/// </summary>
public class HelperTests : IDisposable
{
    // Mono caches registry keys by the spelling of their names, so the tests spell them as Helper does.
    private const string ProductKey = @"Software\\Callavex+Solrotec GmbH\\OCTAcad\\";
    /// <summary>
    /// Lives under LocalMachine. AddLocalInstance writes the instance entries beneath it, and
    /// Dispose removes the whole tree.
    /// </summary>
    private const string SqlServerKey = @"SOFTWARE\\Microsoft\\Microsoft SQL Server\\";
    private readonly IHelper helper = new Helper();
    private readonly string temp = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"))).FullName;

    public void Dispose()
    {
        ((IDisposable)helper).Dispose();
        // The false argument keeps the delete from throwing when a test never created the tree.
        Registry.CurrentUser.DeleteSubKeyTree(ProductKey, false);
        Registry.LocalMachine.DeleteSubKeyTree(SqlServerKey, false);
        // Setting the variable to null removes it from the test process again.
        Environment.SetEnvironmentVariable("Public", null);
        Directory.Delete(temp, true);
    }

    [Fact]
    public void CopyFromPreviousCopiesThePreviousVersion()
    {
        // Clearing the tree first means the first call finds no earlier version and must return 0.
        Registry.CurrentUser.DeleteSubKeyTree(ProductKey, false);
        Assert.Equal(0, helper.CopyFromPrevious());

        // Version 24 is the earlier version; the assertions below read the copy from version 25.
        using (RegistryKey previous = Registry.CurrentUser.CreateSubKey(ProductKey).CreateSubKey("24"))
        using (RegistryKey cadApp = previous.CreateSubKey("CADApp"))
        {
            previous.SetValue("Language", "DEU");
            cadApp.SetValue("Grid", 5, RegistryValueKind.DWord);
        }
        Assert.Equal(1, helper.CopyFromPrevious());

        using (RegistryKey current = Registry.CurrentUser.OpenSubKey(ProductKey).OpenSubKey("25"))
        {
            Assert.Equal("DEU", current.GetValue("Language"));
            Assert.Equal(5, current.OpenSubKey("CADApp").GetValue("Grid"));
            // Checks that the value kind survives the copy as well as the number.
            Assert.Equal(RegistryValueKind.DWord, current.OpenSubKey("CADApp").GetValueKind("Grid"));
        }
    }

    [Fact]
    public void CopyFromPreviousAddsOnlyMissingSettingsToAnExistingVersion()
    {
        using (RegistryKey previous = Registry.CurrentUser.CreateSubKey(ProductKey).CreateSubKey("24"))
        {
            previous.SetValue("Language", "DEU");
            previous.CreateSubKey("CADApp").SetValue("Grid", 5);
            previous.CreateSubKey("ColorScheme").SetValue("Name", "Dark");
        }
        using (RegistryKey current = Registry.CurrentUser.CreateSubKey(ProductKey).CreateSubKey("25"))
        {
            current.CreateSubKey("CADApp").SetValue("Grid", 9);
        }

        // Version 25 already exists, so the call still returns 1 but only fills in gaps. The
        // existing Grid of 9 stays, the missing ColorScheme subkey is copied, and version 24's
        // top-level Language value is not copied.
        Assert.Equal(1, helper.CopyFromPrevious());

        using (RegistryKey current = Registry.CurrentUser.OpenSubKey(ProductKey).OpenSubKey("25"))
        {
            Assert.Equal(9, current.OpenSubKey("CADApp").GetValue("Grid"));
            Assert.Equal("Dark", current.OpenSubKey("ColorScheme").GetValue("Name"));
            Assert.Null(current.GetValue("Language"));
        }
    }

    [Fact]
    public void LocalSqlServerVersionsAreReadOnceUntilReset()
    {
        AddLocalInstance("SQLEXPRESS", "12.0.2000.8");
        AddLocalInstance("SQLOCTAcad", "13.0.1601.5");
        // Versions 12.0 and 13.0 are installed; the highest, 13.0, is reported as "2016".
        Assert.Equal("2016", helper.GetHighestLocalSQLServerVersion());
        // The SQLOCTAcad instance, at 13.0, is also reported as "2016" by this call.
        Assert.Equal("2016", helper.GetRENLARELAcadInstanceSQLServerVersion());

        AddLocalInstance("SQL2019", "15.0.2000.5");
        // The helper has cached the versions, so the new 15.0 instance is not seen yet. It appears
        // only after ResetSQLServerInformation.
        Assert.Equal("2016", helper.GetHighestLocalSQLServerVersion());
        helper.ResetSQLServerInformation();
        Assert.Equal("2019", helper.GetHighestLocalSQLServerVersion());
    }

    [Fact]
    public void DataPathOutsideProgramFilesIsTheProgramPathWithoutPadding()
    {
        // D: is outside Program Files, so the data path is the program path with its trailing NUL
        // characters removed.
        Assert.Equal(@"D:\OCTAcad\25", helper.GetDataPathForNewInst("D:\\OCTAcad\\25\0\0"));
    }

    [Fact]
    public void IOPFilenamePrefersTheProgramFolderElseTakesOverThePreviousVersionsFile()
    {
        // Points Public at the temporary folder so that the helper's Documents paths resolve
        // inside it.
        Environment.SetEnvironmentVariable("Public", temp);
        string stateFile = Environment.MachineName + ".data";
        string previous = Path.Combine(temp, "Documents", @"QUALAVIO\OCTAcad\24\IOP");
        Directory.CreateDirectory(previous);
        File.WriteAllText(Path.Combine(previous, stateFile), "state of 24");

        string current = Path.Combine(temp, "Documents", @"QUALAVIO\OCTAcad\25\IOP", stateFile);
        // There is no state file in app\IOP yet. The helper therefore returns version 25's path
        // and copies version 24's file there.
        Assert.Equal(current, helper.GetIOPFilename(Path.Combine(temp, "app")));
        Assert.Equal("state of 24", File.ReadAllText(current));

        string inProgramFolder = Path.Combine(temp, "app", "IOP", stateFile);
        Directory.CreateDirectory(Path.GetDirectoryName(inProgramFolder));
        File.WriteAllText(inProgramFolder, "");
        // Once app\IOP holds the file, that path wins over the Documents copy.
        Assert.Equal(inProgramFolder, helper.GetIOPFilename(Path.Combine(temp, "app")));
    }

    [Fact]
    public void RunningProcessesAreFoundByName()
    {
        Assert.Equal(0, helper.IsAcadRunning());
        Assert.Equal(0, helper.IsRENLARELAcadRunning());
        // Copies of sleep carry these names, so the helpers find them by process name.
        using (Process acad = StartProcessNamed("acad"))
        using (Process application = StartProcessNamed("SuS.OCTAcad.Application"))
        {
            Assert.Equal(1, helper.IsAcadRunning());
            Assert.Equal(1, helper.IsRENLARELAcadRunning());
            // Each process is killed explicitly, because disposing the Process object releases
            // only the handle and sleep would otherwise run for 60 seconds.
            acad.Kill();
            application.Kill();
        }
    }

    [Fact]
    public void CleanUpDllForgetsTheRun()
    {
        // The answerer's action does nothing. The test expects BackupDatabase to return 0 with
        // exactly one entry recorded in Seen.
        using (DialogAnswerer answerer = new DialogAnswerer(_ => { }))
        {
            Assert.Equal(0, helper.BackupDatabase());
            Assert.Single(answerer.Seen);
        }
        // A backup run leaves a backup file name behind, and CleanUpDll resets it to an empty
        // string.
        Assert.NotEqual("", helper.GetBackupFile());

        Assert.Equal(0, helper.CleanUpDll());
        Assert.Equal("", helper.GetBackupFile());
    }

    private static void AddLocalInstance(string name, string version)
    {
        // The Instance Names\SQL key maps the instance name to "MSSQL." plus the name. The version
        // goes under that name's MSSQLServer\CurrentVersion key.
        using (RegistryKey names = Registry.LocalMachine.CreateSubKey(SqlServerKey + @"Instance Names\\SQL"))
        using (RegistryKey instance = Registry.LocalMachine.CreateSubKey(SqlServerKey + name + @"\MSSQLServer\CurrentVersion"))
        {
            names.SetValue(name, "MSSQL." + name);
            instance.SetValue("CurrentVersion", version);
        }
    }

    /// <summary>
    /// A copy of sleep under the given name, running for a minute.
    /// </summary>
    private Process StartProcessNamed(string name)
    {
        string program = Path.Combine(temp, name);
        // Copying /bin/sleep makes the process name equal to the file name. This requires a
        // Unix-like system with /bin/sleep.
        File.Copy("/bin/sleep", program);
        // The code waits for chmod to finish so the copy is executable before it is started.
        Process.Start("chmod", "+x \"" + program + "\"").WaitForExit();
        return Process.Start(program, "60");
    }
}
