using System;
using System.IO;
using System.Linq;
using Examples;
using IOPUtils;
using SOLVIVEL.IOPInterface;
using Xunit;

/// <summary>
/// The licence jobs of IOPConnection.Instance, as an application calls them. Each test starts
/// from a missing state file, which is the first start.
/// </summary>
public class ConnectionTests : IDisposable
{
    private readonly IOPConnection connection = IOPConnection.Instance;
    private readonly string stateFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".data");

    public ConnectionTests()
    {
        connection.Parameter.AppID = ApplicationID.APP_OCAD_April;
        connection.Parameter.AppPath = Path.GetTempPath();
        connection.Parameter.LocalStateFile = stateFile;
        connection.LocalState = new IOPLocalState();
    }

    public void Dispose()
    {
        File.Delete(stateFile);
    }

    [Fact]
    public void NewStateGrantsNoPermissionAndCountsTheCalls()
    {
        Assert.True(connection.LoadState());

        Assert.False(connection.HasPermission(IOPFunctionID.OCAD2018, true));
        Assert.Equal(IOPModuleState.NotLicensed, connection.GetPermissionType(IOPFunctionID.OCAD2018));
        connection.IncrementFunctionCounter(IOPFunctionID.OCAD2018);

        IOPLocalState saved = new IOPLocalState();
        saved.LoadFromFile(stateFile, (int)ApplicationID.APP_OCAD_April, "");
        Assert.Equal(2, saved.FunctionCounters.Items.Single(c => c.FunctionID == (int)IOPFunctionID.OCAD2018).Count);
    }

    [Fact]
    public void ErrorDialogShowsTheStatusTextWithDetails()
    {
        using (DialogAnswerer answerer = new DialogAnswerer(_ => { }))
        {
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
    }

    private static void ShowError(IOPResult result)
    {
        using (ErrorForm form = new ErrorForm { IOPResult = result })
        {
            form.ShowDialog();
        }
    }
}
