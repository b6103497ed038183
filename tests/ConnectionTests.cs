/*
 * Runs the licence operations of the shared IOPConnection singleton against a LicenceServiceHost
 * that is started once, on a free loopback port. Each test points the connection's parameters at
 * that host and at a new state file name. Tests seed the file through SaveState, call Initialize,
 * LoadState, Exit or the catalogue calls, and read the results back through SavedState or
 * LocalState. Dialog answers are queued on a DialogAnswerer before the call that opens the
 * dialogs, and Seen records the dialogs in the order they appear. Tests that stop the host restart
 * it in finally, so later tests find it online.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;
using Examples;
using IOPUtils;
using LicenceServiceStandIn;
using SOLVIVEL.IOPInterface;
using SOLVIVEL.IOPInterface.ServiceReferenceIOP;
using Xunit;

/// <summary>
/// The licence jobs of IOPConnection.Instance, as an application calls them, against the licence
/// service stand-in, which refuses every login. Each test starts from a missing state file, which
/// is the first start; its dialogs are answered and kept in Seen.
/// </summary>
public class ConnectionTests : IDisposable
{
    /// <summary>
    /// Static fields initialize in text order, so port must come before the service field whose
    /// initializer reads it; otherwise the host would be started on port 0.
    /// </summary>
    private static readonly int port = FreePort();
    private static readonly LicenceServiceHost service = StartService();
    /// <summary>
    /// This uses the same port as the host, and the same address is written into the states that
    /// SaveState saves.
    /// </summary>
    private static readonly string serviceUrl = "http://127.0.0.1:" + port + "/";

    /// <summary>
    /// Instance is one object shared by every test, so the constructor resets its parameters and
    /// LocalState rather than relying on a fresh connection.
    /// </summary>
    private readonly IOPConnection connection = IOPConnection.Instance;
    /// <summary>
    /// xUnit creates a new class instance for each test, so each test gets a fresh answerer and
    /// Seen starts empty.
    /// </summary>
    private readonly DialogAnswerer answerer = new DialogAnswerer(_ => { });
    /// <summary>
    /// A random name that nothing here creates, so a test sees a missing state file unless it calls
    /// SaveState.
    /// </summary>
    private readonly string stateFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".data");

    public ConnectionTests()
    {
        connection.Parameter.AppID = ApplicationID.APP_OCAD_April;
        connection.Parameter.AppVersion = "25.0";
        connection.Parameter.AppPath = Path.GetTempPath();
        connection.Parameter.LocalStateFile = stateFile;
        connection.Parameter.ServiceUrl = serviceUrl;
        // Replacing LocalState discards whatever the previous test left on the singleton.
        connection.LocalState = new IOPLocalState();
    }

    public void Dispose()
    {
        answerer.Dispose();
        // File.Delete does not throw for a file that was never written, so tests that save nothing
        // still reach this line cleanly.
        File.Delete(stateFile);
    }

    [Fact]
    public void FirstStartWelcomesAndTheRefusedLoginFailsInitialize()
    {
        // Only the two LoginForm appearances are queued, in order; the expected sequence below
        // shows the welcome and error dialogs before and between them.
        answerer.Add("LoginForm: textBoxLoginName=planner; textBoxPassword=secret; click buttonLogin");
        answerer.Add("LoginForm: click buttonCancel");

        Assert.False(connection.Initialize());
        // Split(':')[0] keeps only the form name of each entry, so "LoginForm: click buttonCancel"
        // becomes "LoginForm".
        Assert.Equal(new[] { "WelcomeForm", "LoginForm", "ErrorForm", "LoginForm" }, answerer.Seen.Select(s => s.Split(':')[0]));
        Assert.Contains("Error 24 : The login name or the password is wrong.", answerer.Seen[2]);
        // The refused login must not leave a login name in the state.
        Assert.Equal("", connection.LocalState.LoginName);
    }

    [Fact]
    public void AccountWhoseLoginIsRefusedGoesBackToTheLoginDialog()
    {
        // With an account already saved, Seen is expected to hold a single LoginForm and no
        // welcome dialog.
        SaveState(s => { s.LoginName = "planner"; s.LoginPassword = "secret"; s.MachineID = 7; });
        answerer.Add("LoginForm: click buttonCancel");

        Assert.False(connection.Initialize());
        Assert.Equal(new[] { "LoginForm" }, answerer.Seen.Select(s => s.Split(':')[0]));
    }

    [Fact]
    public void OfflineWithAnExpiredTicketAWrongOneTimeCodeKeepsItExpired()
    {
        SaveState(s => { s.LoginName = "planner"; s.LoginPassword = "secret"; s.MachineID = 7; });
        answerer.Add("OfflineForm: close");
        answerer.Add("OneTimeTicketForm: textBoxTicketCode=not a ticket; click buttonYes");

        // With the host stopped the connection is offline; the restart in finally keeps the shared
        // host up for later tests even when the assertion throws.
        service.Stop();
        try
        {
            Assert.False(connection.Initialize());
        }
        finally
        {
            service.Start();
        }
        Assert.Equal(new[] { "OfflineForm", "OneTimeTicketForm" }, answerer.Seen.Select(s => s.Split(':')[0]));
        // The unreadable code must leave the ticket marked as expired.
        Assert.True(connection.LocalState.TicketExpired);
    }

    [Fact]
    public void StateOfAnotherMachineLosesItsMachineID()
    {
        // This overwrites the fingerprint from the snapshot SaveState took, so the state no longer
        // matches this machine.
        SaveState(s => { s.MachineID = 7; s.HardwareSnapshot.FingerPrint = "another machine"; });

        Assert.False(connection.LoadState());
        Assert.Contains("Error 27 : The hardware of this machine has changed.", answerer.Seen.Single());
        IOPLocalState saved = new IOPLocalState();
        // A separate object read from disk, so these checks show what LoadState wrote: MachineID
        // reset to 0, while the file still passes its integrity check.
        saved.LoadFromFile(stateFile, (int)ApplicationID.APP_OCAD_April, "");
        Assert.Equal(0, saved.MachineID);
        Assert.Equal(IOPStatus.StatusOk, saved.EvaluteIntegrity().Status);
    }

    [Fact]
    public void NewStateGrantsNoPermissionAndCountsTheCalls()
    {
        // With no state file, LoadState still returns true.
        Assert.True(connection.LoadState());

        Assert.False(connection.HasPermission(IOPFunctionID.OCAD2018, true));
        Assert.Equal(IOPModuleState.NotLicensed, connection.GetPermissionType(IOPFunctionID.OCAD2018));
        connection.IncrementFunctionCounter(IOPFunctionID.OCAD2018);

        // SavedState reads the file, so this checks that the counter was saved and not only held
        // in memory; Single also requires exactly one OCAD2018 entry.
        Assert.Equal(2, SavedState().FunctionCounters.Items.Single(c => c.FunctionID == (int)IOPFunctionID.OCAD2018).Count);
    }

    [Fact]
    public void ExitSavesTheSessionOrDropsWhatWasntSaved()
    {
        SaveState(s => { s.LoginName = "planner"; s.LoginPassword = "secret"; });
        connection.LoadState();

        // Exit(true) returns false here, yet it must still save an end time that lies within the
        // last minute of UTC time.
        Assert.False(connection.Exit(true));
        Assert.InRange(SavedState().UsageTimes.EndTime, DateTime.UtcNow.AddMinutes(-1), DateTime.UtcNow);

        // This change is made only in memory; Exit(false) must drop it, leaving MachineID at 0.
        connection.LocalState.MachineID = 99;
        Assert.False(connection.Exit(false));
        Assert.Equal(0, connection.LocalState.MachineID);
    }

    [Fact]
    public void StatusDialogShowsTheSavedLicence()
    {
        // A module is saved but nothing here sets a ticket, and the status dialog is expected to
        // report the ticket as expired.
        SaveState(s => s.Modules.Items.Add(new IOPModule { ModuleID = 1, Name = "Base module", FunctionIDs = { 1 } }));

        connection.StatusForm();
        Assert.Contains("Licence status", answerer.Seen.Single());
        Assert.Contains("The licence ticket has expired.", answerer.Seen.Single());
    }

    [Fact]
    public void CatalogueComesFromTheServiceAndCountriesInTheUsersLanguage()
    {
        // The application ID and language are set on the state before any catalogue call, because
        // the country names are checked in the DEU column.
        connection.LocalState.ApplicationID = (int)ApplicationID.APP_OCAD_April;
        connection.LocalState.UserLanguage = "DEU";
        string url = "";

        Assert.Equal(5, connection.GetCountries(null).Length);
        Assert.Contains(connection.GetApplications(null), a => a.ID == 24);
        Assert.Equal(new[] { 1, 2 }, connection.GetApplicationModules(null, ApplicationID.APP_OCAD_April).Select(m => m.ID));
        Assert.Equal("OCAD2018", connection.GetApplicationFunctions(null, ApplicationID.APP_OCAD_April).Single(f => f.ID == 1).Name);
        Assert.EndsWith("octacad25_de.pdf", connection.GetApplicationPriceListURL(null));
        // GetApplicationPriceListURL also stores its result in Parameter.PriceListUrl.
        Assert.EndsWith("octacad25_de.pdf", connection.Parameter.PriceListUrl);
        // The link is returned through the ref argument, which must be assigned before it is
        // passed.
        connection.GetApplicationLink(1, ref url);
        Assert.Equal("http://iop.qualavio.example/octacad/", url);

        ComboBox countries = null;
        // A callback answer instead of a script, so the country combo box can be captured before
        // the dialog is cancelled.
        answerer.Add("CreateAccountForm", form =>
        {
            countries = (ComboBox)form.Controls.Find("comboBoxIACountry", true).Single();
            form.DialogResult = DialogResult.Cancel;
        });
        new CreateAccountForm().ShowDialog();
        Assert.Equal(new[] { "Deutschland", "Frankreich", "Niederlande", "Österreich", "Schweiz" }, countries.Items.Cast<Countries>().Select(c => c.Name_DEU));
        Assert.Equal(68, countries.SelectedValue);
    }

    [Fact]
    public void IsOnlineOnlyWhileTheServiceRuns()
    {
        Assert.True(connection.IsOnline);
        Assert.True(connection.TestIOPConnection());
        // the service calls go through the default web proxy, which carries the user's credentials
        Assert.Same(CredentialCache.DefaultCredentials, WebRequest.DefaultWebProxy.Credentials);

        // Stopping the host must turn both IsOnline and TestIOPConnection false; the finally
        // restart is there for the same reason as in the offline ticket test.
        service.Stop();
        try
        {
            Assert.False(connection.IsOnline);
            Assert.False(connection.TestIOPConnection());
        }
        finally
        {
            service.Start();
        }
    }

    [Fact]
    public void NoSubscriptionCanBeActivated()
    {
        Assert.False(connection.CanActivateSubscription());
    }

    [Fact]
    public void CreateAccountFlagsEmptyFieldsAndShowsTheRefusal()
    {
        // The first click has only the privacy box checked, so the required text fields are
        // flagged. The second click has every field filled and the account is rejected. Closing
        // the form makes ShowDialog return Cancel.
        answerer.Add("CreateAccountForm: check chkDataPrivacy; click buttonCreateAccount");
        answerer.Add("CreateAccountForm: textBoxLoginName=planner; textBoxLoginPassword=secret; textBoxLoginPasswordRepeat=secret; textBoxEMail=planner@example.com; "
            + "textBoxIACompany1=Planning Ltd; textBoxIAStreet=1 Main Street; textBoxIAZip=10115; textBoxIACity=Berlin; "
            + "textBoxName=Miller; textBoxFirstName=Pat; textBoxTelephon=+49 30 1234; click buttonCreateAccount");
        answerer.Add("CreateAccountForm: close");

        Assert.Equal(DialogResult.Cancel, new CreateAccountForm().ShowDialog());
        // Seen[1] is the form after the first click, listing each empty field with its error.
        Assert.Contains("textBoxLoginName: This field is required.", answerer.Seen[1]);
        Assert.Contains("textBoxTelephon: This field is required.", answerer.Seen[1]);
        Assert.Contains("Error 13 : The account was rejected.", answerer.Seen[2]);
        Assert.Equal("", connection.LocalState.LoginName);
    }

    [Fact]
    public void ErrorDialogShowsTheStatusTextWithDetails()
    {
        // Only the first error dialog gets this answer, and the details click adds a second Seen
        // entry for it, so the two dialogs give three entries.
        answerer.Add("ErrorForm: click buttonDetails; click button1");
        ShowError(new IOPResult(IOPStatus.IOP_INVALIDUSERORPASSWORD) { Message = "Refused", Hint = "Login3", StackTrace = "at Login_Client" });
        ShowError(new IOPResult(IOPStatus.license_ServiceUriChanged));

        Assert.Contains("Error 24 : The login name or the password is wrong.", answerer.Seen[0]);
        Assert.Contains("Refused", answerer.Seen[0]);
        Assert.Contains("Login3", answerer.Seen[1]);
        Assert.Contains("at Login_Client", answerer.Seen[1]);
        Assert.Contains("Error 31 : The licence data belongs to another licence service.", answerer.Seen[2]);
        Assert.Equal(3, answerer.Seen.Count);
    }

    [Fact]
    public void HelperLicenceCheckIsRefusedThroughTheFixedAddress()
    {
        // A new folder per run, passed to the helper as its Public variable and deleted at the
        // end.
        string publicFolder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"))).FullName;
        ProcessStartInfo start = new ProcessStartInfo("mono", "ISHelperExample.exe")
        {
            WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory,
            UseShellExecute = false,
            RedirectStandardInput = true,
            RedirectStandardOutput = true
        };
        // http_proxy sends the child process's web requests to the local host, so the service
        // address it has built in reaches that host.
        start.EnvironmentVariables["http_proxy"] = serviceUrl;
        start.EnvironmentVariables["Public"] = publicFolder;
        using (Process example = Process.Start(start))
        {
            // ISHelperExample reads these lines as commands: the answer lines queue dialog
            // answers, then the licence query runs. Closing stdin ends the input so ReadToEnd can
            // return.
            example.StandardInput.WriteLine("answer LoginForm: textBoxLoginName=planner; textBoxPassword=secret; click buttonLogin");
            example.StandardInput.WriteLine("answer LoginForm: click buttonCancel");
            example.StandardInput.WriteLine("IsOCADLicenced /tmp/OCTAcad 25.0 ENU");
            example.StandardInput.Close();
            string output = example.StandardOutput.ReadToEnd();

            Assert.Contains("The licence service refused Login3", output);
            // After the refused login, the query reports 0 after the arrow.
            Assert.Contains("IsOCADLicenced /tmp/OCTAcad 25.0 ENU -> 0", output);
        }
        Directory.Delete(publicFolder, true);
    }

    private static void ShowError(IOPResult result)
    {
        // A form shown with ShowDialog is not disposed when it closes, so using disposes it.
        using (ErrorForm form = new ErrorForm { IOPResult = result })
        {
            form.ShowDialog();
        }
    }

    /// <summary>
    /// Saves a state of this application and machine with its account at the stand-in.
    /// </summary>
    private void SaveState(Action<IOPLocalState> change)
    {
        // The ServiceURL and the snapshot match this connection and machine, so the saved state
        // belongs here unless change overrides one of them.
        IOPLocalState state = new IOPLocalState { ApplicationID = (int)ApplicationID.APP_OCAD_April, ServiceURL = serviceUrl };
        state.HardwareSnapshot.CreateSnapshot(true);
        // change runs after the snapshot, so a test can replace the fingerprint.
        change(state);
        Assert.True(state.SaveToFile(stateFile));
    }

    private IOPLocalState SavedState()
    {
        // A fresh object, so assertions see only what is on disk.
        IOPLocalState saved = new IOPLocalState();
        saved.LoadFromFile(stateFile, (int)ApplicationID.APP_OCAD_April, "");
        return saved;
    }

    internal static int FreePort()
    {
        // Binding to port 0 lets the OS choose a free port; the listener stops right away so the
        // host can bind that port.
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int free = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        return free;
    }

    private static LicenceServiceHost StartService()
    {
        // licence.xml, next to the test assembly, holds the data the host serves.
        LicenceServiceHost host = new LicenceServiceHost(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "licence.xml"), port);
        host.Start();
        return host;
    }
}
