/*
 * Checks the database operations of Helper through IHelper against a TdsServer loaded from
 * sqlserver.xml. Each test instance starts its own server on a free loopback port, so no test sees
 * another test's changes. Each test first calls SetConnection; the later calls shown return -1
 * after it fails. Helper's message boxes are recorded in the answerer's Seen list, and the tests
 * read the error text from there.
 */
using System;
using System.IO;
using Examples;
using ISHelper;
using SqlServerStandIn;
using Xunit;

/// <summary>
/// The database jobs of ISHelper.Helper against the SQL Server stand-in, a fresh one from its data
/// file for each test. Helper's message boxes are answered and kept in Seen.
/// </summary>
public class DatabaseTests : IDisposable
{
    /// <summary>
    /// The field's type is IHelper, so Dispose casts it to IDisposable to release it.
    /// </summary>
    private readonly IHelper helper = new Helper();
    private readonly DialogAnswerer answerer = new DialogAnswerer(_ => { });
    private readonly TdsServer server;
    private readonly string address;

    public DatabaseTests()
    {
        int port = ConnectionTests.FreePort();
        server = new TdsServer(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "sqlserver.xml"), port);
        server.Start();
        // Host and port joined by a comma, the SQL Server way of writing a server address with a
        // port.
        address = "127.0.0.1," + port;
    }

    public void Dispose()
    {
        ((IDisposable)helper).Dispose();
        answerer.Dispose();
        // This stops the server that belongs to this test, so the next test starts from the data
        // file again.
        server.Stop();
    }

    [Fact]
    public void ConnectionReadsRightsAndVersion()
    {
        Assert.Equal(0, helper.SetConnection(address, "OCAD", 0, "sa", "secret"));
        Assert.Equal(1, helper.HasRightsToExecuteScripts());
        Assert.Equal("2019", helper.GetSQLServerVersionToConnectTo());
        // For this 2019 server, 2016 is accepted, while 2022 and 2010 are refused with -1.
        Assert.Equal(1, helper.IsValidSQLServerVersion(2016));
        Assert.Equal(-1, helper.IsValidSQLServerVersion(2022));
        Assert.Equal(-1, helper.IsValidSQLServerVersion(2010));
        Assert.Empty(answerer.Seen);
    }

    [Fact]
    public void LoginWithoutRightsConnectsWithNone()
    {
        Assert.Equal(0, helper.SetConnection(address, "OCAD", 0, "reader", "reader"));
        // The login succeeds with 0 while the rights check gives 0, so connecting and being
        // allowed to run scripts are checked separately.
        Assert.Equal(0, helper.HasRightsToExecuteScripts());
    }

    [Fact]
    public void WrongPasswordOrUnknownDatabaseFailsTheConnection()
    {
        Assert.Equal(-1, helper.SetConnection(address, "OCAD", 0, "sa", "wrong"));
        Assert.Contains("Login failed for user 'sa'", answerer.Seen[0]);
        // After a failed SetConnection the follow-up calls return -1 and do not fall back to an
        // earlier connection.
        Assert.Equal(-1, helper.IsValidSQLServerVersion(2016));

        Assert.Equal(-1, helper.SetConnection(address, "NOSUCHDB", 0, "sa", "secret"));
        Assert.Contains("Cannot open database \"NOSUCHDB\"", answerer.Seen[1]);
        Assert.Equal(-1, helper.ReadData());
    }

    [Fact]
    public void ReadDataTakesTheSystemSettings()
    {
        helper.SetConnection(address, "OCAD", 0, "sa", "secret");

        // The getters below return what ReadData read, so they must be called after it.
        Assert.Equal(0, helper.ReadData());
        Assert.Equal("25.0.1", helper.GetDatabaseVersion());
        Assert.Equal(@"C:\Program Files\QUALAVIO\OCTAcad 25\", helper.GetProgramPath());
        Assert.Equal(Path.Combine(@"C:\Program Files\QUALAVIO\OCTAcad 25", "Library"), helper.GetLibraryPath());
        Assert.Equal(@"C:\Program Files\QUALAVIO\OCTAcad 25\", helper.GetDataPath());
    }

    [Fact]
    public void DatabaseWithTablesIsNotEmpty()
    {
        helper.SetConnection(address, "OCAD", 0, "sa", "secret");
        // 1 is returned for OCAD, which has tables, and 0 for EMPTY.
        Assert.Equal(1, helper.IsDatabaseEmpty());

        helper.SetConnection(address, "EMPTY", 0, "sa", "secret");
        Assert.Equal(0, helper.IsDatabaseEmpty());
    }

    [Fact]
    public void CreateUserAddsTheUserOnlyOnce()
    {
        helper.SetConnection(address, "OCAD", 0, "sa", "secret");

        Assert.Equal(1, helper.CreateUser("planner"));
        Assert.Empty(answerer.Seen);

        // A second call for the same user is refused by the primary key, and the server's error
        // text appears in a message box.
        Assert.Equal(0, helper.CreateUser("planner"));
        Assert.Contains("Violation of PRIMARY KEY constraint 'PK_appUsers'", answerer.Seen[0]);

        // an installer's \0-padded name is the same user, already in the role
        Assert.Equal(0, helper.CreateUser("planner\0\0"));
    }

    [Fact]
    public void BackupIsWrittenToTheBackupFolder()
    {
        helper.SetConnection(address, "OCAD", 0, "sa", "secret");
        // ReadData supplies the version in the backup name, so the file name starts
        // OCAD_#_25.0.1_#_ followed by the current year.
        helper.ReadData();

        Assert.Equal(1, helper.BackupDatabase());
        string backup = Path.Combine(helper.GetBackupDirectory(), helper.GetBackupFile());
        Assert.StartsWith("OCAD_#_25.0.1_#_" + DateTime.Now.Year + "-", helper.GetBackupFile());
        Assert.Contains("appSystemSettings", File.ReadAllText(backup));
        // The backup file is deleted so that reruns do not pile up files.
        File.Delete(backup);
    }
}
