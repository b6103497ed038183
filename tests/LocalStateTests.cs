/*
 * Tests IOPLocalState and IOPCrypto. The IOPLocalState tests cover the defaults a missing file
 * loads, a full save and reload round trip, and the status EvaluteIntegrity returns after
 * tampering, a different fingerprint or a future connection time. Each instance uses its own
 * temporary .data file, which Dispose deletes. SaveState builds a baseline state with application
 * 24, login "demo", machine 7 and one module. It applies each test's change and then saves the
 * file that the test reloads.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using IOPUtils;
using Xunit;

/// <summary>
/// The rules the licence start-up rests on: the local state file and its checks, and IOPCrypto.
/// </summary>
public class LocalStateTests : IDisposable
{
    private readonly string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".data");

    public void Dispose()
    {
        File.Delete(file);
    }

    [Fact]
    public void MissingFileIsTheFirstStart()
    {
        IOPLocalState state = new IOPLocalState { LoginName = "left over", MachineID = 3 };
        // A missing file still returns StatusOk and takes the application ID and version passed
        // in.
        Assert.Equal(IOPStatus.StatusOk, state.LoadFromFile(file, 24, "25.0").Status);

        Assert.Equal(24, state.ApplicationID);
        Assert.Equal("25.0", state.ApplicationVersion);
        Assert.True(state.ShowWelcome);
        Assert.False(state.CreateAccountCompleted);
        Assert.False(state.RegisterMachineCompleted);
        Assert.True(state.TicketExpired);
        Assert.True(state.MachineActive);
        Assert.Equal(0, state.EmergencyCounter);
        Assert.Empty(state.Modules.Items);
        // The defaults from a first start pass the integrity check.
        Assert.Equal(IOPStatus.StatusOk, state.EvaluteIntegrity().Status);
    }

    [Fact]
    public void SavedStateLoadsBackWhole()
    {
        IOPLocalState saved = SaveState(s => s.FunctionCounters.Increment(1));

        IOPLocalState loaded = new IOPLocalState();
        Assert.Equal(IOPStatus.StatusOk, loaded.LoadFromFile(file, 24, "25.0").Status);
        Assert.Equal(IOPStatus.StatusOk, loaded.EvaluteIntegrity().Status);
        // Comparing the serialized strings checks every field at once, not just those asserted
        // below.
        Assert.Equal(saved.SaveToString(), loaded.SaveToString());
        Assert.Equal("demo", loaded.LoginName);
        Assert.Equal("OCTAcad", loaded.Modules.Items.Single().Name);
        Assert.Equal(1, loaded.FunctionCounters.Items.Single().Count);
        // TicketExpired stays true after the save and reload.
        Assert.True(loaded.TicketExpired);
    }

    [Fact]
    public void ChangedFileFailsTheIntegrityHash()
    {
        SaveState(s => { });
        // Changes MachineID from 7 to 8 in the saved text. Loading the file still succeeds, but
        // the integrity hash no longer matches, and LoadFromString rejects the same text outright.
        File.WriteAllText(file, File.ReadAllText(file).Replace("<MachineID>7<", "<MachineID>8<"));

        IOPLocalState loaded = new IOPLocalState();
        Assert.Equal(IOPStatus.StatusOk, loaded.LoadFromFile(file, 24, "25.0").Status);
        Assert.Equal(IOPStatus.IOP_FAILED, loaded.EvaluteIntegrity().Status);
        Assert.False(new IOPLocalState().LoadFromString(File.ReadAllText(file)));
    }

    [Fact]
    public void StateOfAnotherMachineIsAFingerprintMismatch()
    {
        // The fingerprint is overwritten after the snapshot, so the saved value differs from this
        // machine's.
        SaveState(s => s.HardwareSnapshot.FingerPrint = "another machine");

        IOPLocalState loaded = new IOPLocalState();
        loaded.LoadFromFile(file, 24, "25.0");
        Assert.Equal(IOPStatus.HardwareFingerPrintMismatch, loaded.EvaluteIntegrity().Status);
    }

    [Fact]
    public void LastConnectionInTheFutureMeansTheDateWasSetBack()
    {
        // A last connection two days ahead of the clock is read as the date having been set back.
        SaveState(s => s.LastConnectionTime = DateTime.Now.AddDays(2));

        IOPLocalState loaded = new IOPLocalState();
        loaded.LoadFromFile(file, 24, "25.0");
        Assert.Equal(IOPStatus.IOP_TICKETEXPIRED_BECAUSEOFDATERESET, loaded.EvaluteIntegrity().Status);
    }

    [Fact]
    public void UnreadableOrForeignFilesDontLoad()
    {
        File.WriteAllText(file, "no state");
        // Text that is not a saved state fails to load.
        Assert.Equal(IOPStatus.IOP_FAILED, new IOPLocalState().LoadFromFile(file, 24, "25.0").Status);

        SaveState(s => { });
        // A valid file saved for application 24 but loaded as application 20 gives the AppID
        // status.
        Assert.Equal(IOPStatus.AppID, new IOPLocalState().LoadFromFile(file, 20, "25.0").Status);
    }

    [Fact]
    public void CryptoNeedsTheSameKey()
    {
        string secret = IOPCrypto.Encrypt("user name", "session 1");
        Assert.Equal("user name", IOPCrypto.Decrypt(secret, "session 1"));
        // Decrypting with a different key throws a CryptographicException or a subclass instead of
        // returning text.
        Assert.ThrowsAny<CryptographicException>(() => IOPCrypto.Decrypt(secret, "session 2"));
    }

    private IOPLocalState SaveState(Action<IOPLocalState> change)
    {
        IOPLocalState state = new IOPLocalState { ApplicationID = 24, LoginName = "demo", MachineID = 7 };
        // CreateSnapshot(true) records this machine's hardware, which is why the unchanged states
        // pass the fingerprint check on reload.
        state.HardwareSnapshot.CreateSnapshot(true);
        state.Modules.Items.Add(new IOPModule { ModuleID = 1, Name = "OCTAcad", State = IOPModuleState.NotLicensed, FunctionIDs = { (int)IOPFunctionID.OCAD2018 } });
        // The test's change runs after the baseline is built and before the file is written.
        change(state);
        Assert.True(state.SaveToFile(file));
        return state;
    }
}
