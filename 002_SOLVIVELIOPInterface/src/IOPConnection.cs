/*
 * Manages the client side of a licensing web service as one shared instance. Initialize checks the
 * required setup modules, then InitializeCore switches to the user language and loads the
 * persisted local state (falling back to its backup). It then runs the welcome, account and
 * machine registration dialogs as needed, logs in, and exchanges encrypted licence data, with
 * offline, emergency and one-time ticket fallbacks. The static WCF client svc is built lazily by
 * the Service property and used by every service call. The session token that Login_Client stores
 * in loginToken is later used by ExchangeData, RegisterMachine, the logout and subscription calls,
 * so a login must come first. Callers then query permissions and finish with Exit, and nearly
 * every state change is written back through SaveState.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.NetworkInformation;
using System.Threading;
using System.Windows.Forms;
using System.Globalization;
using System.ServiceModel;
using System.Configuration;
using System.ServiceModel.Configuration;
using System.ServiceModel.Channels;
using IOPSetup;
using IOPUtils;
using IOPInspector;

namespace SOLVIVEL.IOPInterface
{
    /// <summary>
    /// Holds the connection settings, the in-memory local state and the session tokens for all
    /// callers through the Instance property; the constructor is private, so no second instance can
    /// be made from outside.
    /// </summary>
    public class IOPConnection
    {
        /// <summary>
        /// Set on the first read of Instance and reused for the rest of the process.
        /// </summary>
        static private IOPConnection instance = null;
        /// <summary>
        /// Static and shared by all service calls; it stays null until a CreateService call
        /// succeeds, so a failed creation is retried on the next Service access.
        /// </summary>
        static private ServiceReferenceIOP.IOPClient svc = null;
        private IOPConnectionParameter parameter = null;
        public IOPLocalState localState = null;
        /// <summary>
        /// Filled by the out parameter of Login3; while it is Guid.Empty, RegisterMachine logs in
        /// first. Its "N" form is also the encryption key for the licence data exchange.
        /// </summary>
        private Guid loginToken = Guid.Empty;							// token which identifies client while processing
        /// <summary>
        /// Set by CreateAccount and sent again by EditCompany, so EditCompany relies on an earlier
        /// CreateAccount in the same process.
        /// </summary>
        private Guid createToken = Guid.Empty;							// token which identifies client while creating an account
        /// <summary>
        /// Passed to Login3 so the service knows which client API level is calling.
        /// </summary>
        private float clientAPIVersion = 1.1f;
        /// <summary>
        /// Parent window for most dialogs; when it is null the dialogs are shown without an owner.
        /// </summary>
        private Form owner = null;
        
        /// <summary>
        /// Returns the singleton IOPConnection instance, doesn't inforce login
        /// </summary>
        static public IOPConnection Instance
        {
            get
            {
                // Lazy creation: the constructor, with its Expect100Continue change, runs on the
                // first access to Instance.
                if (instance == null) { instance = new IOPConnection(); }
                return instance;
            }
        }

        /// <summary>
        /// Private constructor, Singleton
        /// </summary>
        private IOPConnection()
        {
            // Set ExpectContinue to false as Expect100Continue Header is not supported on some networks (watch out Security, too).
            ServicePointManager.Expect100Continue = false;
            // Default parameter and state objects; callers may replace both through the setters
            // before Initialize reads them.
            parameter = new IOPConnectionParameter();
            localState = new IOPLocalState();
        }

        public IOPConnectionParameter Parameter
        {
            get { return parameter; }
            set { parameter = value; }
        }

        public IOPLocalState LocalState
        {
            get { return localState; }
            set { localState = value; }
        }

        /// <summary>
        /// Every service call goes through this getter, so the first call also builds the client;
        /// exceptions from CreateService reach the caller of this getter.
        /// </summary>
        public ServiceReferenceIOP.IOPClient Service
        {
            get
            {
                // Creation happens only while svc is null; once a client exists it is reused and
                // never rebuilt here.
                if (svc == null)
                {
                    CreateService();
                }
                return svc;
            }
        }

        public Form Owner
        {
            get { return owner; }
            set { owner = value; }
        }
		
        /// <summary>
        /// Returns true only when the module check passed (at once or after the offered install)
        /// and the core start-up also succeeded; the thread cultures are restored before returning,
        /// whichever path is taken.
        /// </summary>
        public bool Initialize()
        {
            bool bResult = false;
            // The helper gets the module list and download folder from the parameters before it is
            // asked to check them.
            SetupHelper helper = new SetupHelper();
            helper.Modules = this.Parameter.SetupModules;
            helper.DownloadPath = this.Parameter.SetupModulesLocaldownloadPath;
            // This first check runs with false; only after the user agrees below is it repeated
            // with true to attempt the install.
            bResult = helper.CheckModules(false);
            if (!bResult)
            {
                // Keys choose the display text in the first message; the values are shown as-is in
                // the second message if the install also fails.
                Dictionary<SetupModuleID, string> failedModules = helper.ModulesInstallFailed;
                string strMsg = "The following modules failed the install check: \n\n";
                foreach (var module in failedModules)
                {
                    // Each known module ID maps to a readable name; any other key is listed as
                    // Unknown so the message still has one line per failed module.
                    switch (module.Key)
                    {
                        case SetupModuleID.DotNetFramework35:
                            strMsg += "--> .NET Framework 3.5\n";
                            break;

                        case SetupModuleID.ManagedDirectX90:
                            strMsg += "--> Managed DirectX 9.0\n";
                            break;

                        case SetupModuleID.SqlServerCE35SP1_x86:
                            strMsg += "--> Microsoft SQL Server CE 3.5 SP1\n";
                            break;

                        case SetupModuleID.SqlServerCE35SP1_x64:
                            strMsg += "--> Microsoft SQL Server CE 3.5 SP1 x64\n";
                            break;

                        case SetupModuleID.SqlServerCE35SP2_x86:
                            strMsg += "--> Microsoft SQL Server CE 3.5 SP2\n";
                            break;

                        case SetupModuleID.SqlServerCE35SP2_x64:
                            strMsg += "--> Microsoft SQL Server CE 3.5 SP2 x64\n";
                            break;

                        default:
                            strMsg += "--> Unknown\n";
                            break;
                    }
                }
                strMsg += "\n\n Do you want to install them now?";
                // If the user answers No, bResult stays false, yet start-up continues below, so
                // the application still runs through the licence steps.
                if (MessageBox.Show(strMsg, "Module Install Check Error!!", MessageBoxButtons.YesNo) == DialogResult.Yes)
                {
                    // A successful install check here turns bResult back to true, which lets the
                    // core result decide the outcome.
                    bResult = helper.CheckModules(true);
                    if (!bResult)
                    {
                        Dictionary<SetupModuleID, string> failedModules2 = helper.ModulesInstallFailed;
                        string strMsg2 = "The following modules could not be installed. Please contact QUALAVIO\n\n";
                        foreach (var module in failedModules2)
                        {
                            strMsg2 += "--> ";
                            strMsg2 += module.Value;
                            strMsg2 += "\n";
                        }
                        MessageBox.Show(strMsg2);
                    }
                }
            }
            // remember the cultures, the core initialization switches to the user language
            CultureInfo tmpCurrCult = Thread.CurrentThread.CurrentCulture;
            // Both cultures are captured because InitializeCore replaces them with the user
            // language; they are put back after the try block.
            CultureInfo tmpCurrCultUI = Thread.CurrentThread.CurrentUICulture;
            try
            {
                // The compound &= always evaluates InitializeCore, so the core start-up runs even
                // after a failed module check, and the result is true only if both are true.
                bResult &= InitializeCore();
            }
            catch (Exception ex)
            {
                // Any exception from the core start-up is shown with its stack trace, and then the
                // one-time ticket dialog decides whether the application may still run.
                ErrorDetailsForm frm = new ErrorDetailsForm();
                frm.labelHint.Text = "Exception during Initialize";
                frm.labelStackTrace.Text = ex.StackTrace;
                frm.ShowDialog();

                // The one-time ticket result is combined with the earlier module result, so a
                // module failure still yields false.
                bResult &= this.ProcessOneTimeTicket();
            }

            // Restored on both the normal and the exception path, so the calling thread leaves
            // with the cultures it had on entry.
            Thread.CurrentThread.CurrentCulture = tmpCurrCult;
            Thread.CurrentThread.CurrentUICulture = tmpCurrCultUI;

            // automatically look for QUALAVIO news to show up
            if (this.Parameter.CheckForNews)
            {
                // The news check runs regardless of bResult, only depending on the CheckForNews
                // parameter.
                NewsForm.Instance.CheckForUpdate();
            }
            return bResult;
        }

        /// <summary>
        /// Runs the start-up in order: culture, parameter validation, state load, welcome, account,
        /// machine registration, login with data exchange or ticket fallback, and then the status
        /// forms. Early returns skip the final SaveState; the normal path ends by saving the state.
        /// </summary>
        private bool InitializeCore()
        {
            bool bResult = true;

            // Forms created after this point use the user language; Initialize puts the previous
            // cultures back afterwards.
            Thread.CurrentThread.CurrentCulture = new CultureInfo(this.Parameter.UserLanguageCultureString);
            Thread.CurrentThread.CurrentUICulture = new CultureInfo(this.Parameter.UserLanguageCultureString);

            // An empty or null application name is derived from the application ID before the
            // Valid check, so that check sees the filled value.
            if (parameter.AppName == null || parameter.AppName == "")
            {
                // set the App Name from the appID
                parameter.AppID2AppName();
            }
            // Invalid parameters stop the start-up before the local state is read or written.
            if (!parameter.Valid) return false;

            // LoadState: Local State File, if file not found try the backup
            if (!LoadState())
            {
                // LoadState has already shown the error dialog, so this only stops the start-up.
                return false;
            }
            // use the service URL from the IOP Parameters if the local state has none
            if (string.IsNullOrEmpty(localState.ServiceURL))
            {
                // On a first start the state has no URL and takes the configured one; Login_Client
                // later refuses to log in when the two no longer match.
                localState.ServiceURL = parameter.ServiceUrl;
            }
            // welcome message
            if (NeedsWelcome)
            {
                // show welcome message
                this.Welcome(this.Owner);
            }
            // create account if needed
            if (NeedsAccount)
            {
                // Account creation needs the service: when it cannot be reached the offline dialog
                // is shown, then IsOnline calls the service again.
                if (!IsOnline)
                {
                    this.Offline(this.Owner);
                }
                // Each read of IsOnline makes a fresh test call, so a connection restored while
                // the offline dialog was open is picked up here.
                if (IsOnline)
                {   // show login dialog 
                    this.Log("Registration required");
                    // The login dialog result decides whether the machine registration step below
                    // runs.
                    bResult = this.Registration(this.Owner);
                }
                else
                {
                    // Still offline after the dialog: start-up ends with false and nothing is
                    // saved.
                    return false;
                }
            }
            // register machine if needed
            if (bResult && NeedsMachineRegistration)
            {
                this.Log("Activation required");
                bResult = this.RegisterMachine(this.Owner);
            }
            // The current application version is put into the state in memory; it reaches the file
            // only through a later SaveState.
            localState.ApplicationVersion = parameter.AppVersion;
            if (!bResult)
            {
                return false;
            }
            // login client
            IOPResult iopResult = this.Login_Client(this.Parameter.ShowDemoForm);
            // The login outcome chooses how the licence is confirmed: online exchange, offline
            // ticket check, or a new registration.
            switch (iopResult.Status)
            {
                case IOPStatus.StatusOk:
                    // send, receive and validate the licence data
                    if (ExchangeData().Status != IOPStatus.StatusOk)
                    {
                        bResult = CheckTicket();
                    }
                    break;
                // Both network failures are treated as offline use and are settled by the ticket
                // check.
                case IOPStatus.GenericException:                // error while contacting the service
                case IOPStatus.license_serviceNotReachable:     // no connection to service                
                    bResult = this.CheckTicket();
                    break;
                // Any other login status, such as a rejected login or a changed service URL,
                // brings up the login dialog again; cancelling it ends the start-up with false.
                default:
                    bResult = this.Registration(this.Owner);
                    if (bResult)
                    {
                        SaveState();
                    }
                    else
                    {
                        return false;
                    }
                    break;
            }
            // Usage timing starts here whether or not the ticket check succeeded; later permission
            // checks and Exit update its end time.
            LocalState.UsageTimes.Start();
            // A deactivated machine shows the deactivation form and makes the result false, which
            // also skips the status forms below.
            if (!localState.MachineActive)
            {
                Instance.DeactivatedForm(this.Owner);
                bResult = false;
            }
            if (bResult)
            {
                // Each form below that is shown overwrites bResult, so the last of them to be
                // shown decides the result; the nearly-expired form does not change it.
                if (localState.Modules.DemoFormRequired() && this.Parameter.ShowDemoForm)
                {
                    // show Demo Form
                    bResult = Instance.DemoForm(this.Owner);
                }
                if (localState.ShowLicenceWarning)
                {
                    bResult = Instance.LicenceWarningForm(this.Owner);
                }
                if (localState.ShowLicenceMovedMessage)
                {
                    bResult = Instance.LicenceMovedMessageForm(this.Owner);
                    // The flag is cleared after one showing and made permanent by the SaveState
                    // below, so the message appears once.
                    localState.ShowLicenceMovedMessage = false;
                }
                if (localState.TicketNearlyExpired)
                {
                    Instance.TicketNearlyExpiredForm(this.Owner);
                }
            }
            // Saved whether bResult is true or false, so the counters, flags and version set above
            // are kept.
            SaveState();
            
            return bResult;
        }

        /// <summary>
        /// Returns true at once when the stored ticket has not expired. Otherwise the offline
        /// dialog is shown: if the user confirms, a new login and data exchange are tried; only a
        /// good login followed by a failed exchange leads to a ticket dialog, and any other outcome
        /// leaves success false. If the user declines, an emergency ticket is offered while
        /// EmergencyCounter is above zero, else a one-time ticket. The state is saved after an
        /// expired ticket in every case.
        /// </summary>
        private bool CheckTicket()
        {
            bool success = false;
            
            if (TicketExpired())
            {
                // emergency counter check
                bool useEmergencyTicket = false;
                bool useOneTimeTicket = false;
                IOPResult iopResult = new IOPResult(IOPStatus.trialExpired);
                if (this.Offline(this.Owner))
                {   // silent update, if there are permissions
                    if (Login_Client(this.Parameter.ShowDemoForm).Status == IOPStatus.StatusOk && ExchangeData().Status != IOPStatus.StatusOk)
                    {
                        // With EmergencyCounter 2 the emergency dialog is offered; at 0 only the
                        // one-time ticket remains.
                        if (LocalState.EmergencyCounter > 0)
                        {
                            useEmergencyTicket = true;
                        }
                        else
                        {
                            useOneTimeTicket = true;
                        }
                    }
                }
                else if (LocalState.EmergencyCounter > 0)
                {
                    useEmergencyTicket = true;
                }
                else
                {
                    useOneTimeTicket = true;
                    iopResult = new IOPResult(IOPStatus.trialExpired);
                }
                if (useEmergencyTicket)
                {
                    EmergencyTicketForm frm = new EmergencyTicketForm();
                    // The ticket state is read again after the dialog, so success needs both the
                    // Yes answer and a ticket that is no longer expired.
                    if (frm.ShowDialog() == DialogResult.Yes && !TicketExpired())
                    {
                        success = true;
                    }
                    else
                    {
                        success = false;
                    }
                    
                }
                else if (useOneTimeTicket)
                {
                    success = ProcessOneTimeTicket();
                }
                // Saved after every expired-ticket path, so any change the ticket dialogs made to
                // the state is kept.
                SaveState();
            }
            else
            {
                success = true;
            }
            return success;
        }

        /// <summary>
        /// Succeeds only when the dialog returns Yes and the ticket is no longer expired
        /// afterwards; it is used by CheckTicket and as the fallback after a start-up exception.
        /// </summary>
        private bool ProcessOneTimeTicket()
        {
            bool success = false;
            OneTimeTicketForm frm = new OneTimeTicketForm();
            if (frm.ShowDialog() == DialogResult.Yes && !TicketExpired())
            {
                success = true;
            }
            return success;
        }

        /// <summary>
        /// With save set, updates the end time, saves, and if credentials are stored logs in
        /// without history, exchanges data and logs out; it returns true only when that exchange
        /// succeeded. Without save, it reloads the state from file, which drops unsaved in-memory
        /// changes, logs out if credentials are stored, and returns false.
        /// </summary>
        public bool Exit(bool save)
        {
            bool success = false;
            if (save)
            {
                // The end time must be set before SaveState so the written file contains the final
                // usage time.
                LocalState.UsageTimes.UpdateEndTime();  // update endtime before saving
                SaveState();
                if (LocalState.LoginName != "" && LocalState.LoginPassword != "")
                {
                    // do login, data exchange and logout
                    if (Login_Client(false).Status == IOPStatus.StatusOk)
                    {
                        if (ExchangeData().Status == IOPStatus.StatusOk)
                        {
                            success = true;
                        }
                        // Logout uses the token from the login just made, even when the exchange
                        // failed.
                        Logout_Client();
                    }
                }
            }
            else
            {
                // Reading the file again replaces the state in memory, so changes made since the
                // last save are dropped.
                LoadState();
                if (LocalState.LoginName != "" && LocalState.LoginPassword != "")
                {
                    // do logout
                    IOPResult iopResult = this.Logout_Client();
                }
            }
            return success;
        }

        /// <summary>
        /// Shows the licence status through the demo form without an owner, after reloading the
        /// state from file; the thread cultures are switched to the user language for the form and
        /// restored afterwards.
        /// </summary>
        public void StatusForm()
        {
            // show the form in the user language and restore the cultures afterwards
            CultureInfo tmpCurrCult = Thread.CurrentThread.CurrentCulture;
            CultureInfo tmpCurrCultUI = Thread.CurrentThread.CurrentUICulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo(this.Parameter.UserLanguageCultureString);
            Thread.CurrentThread.CurrentUICulture = new CultureInfo(this.Parameter.UserLanguageCultureString);
            LoadState();
            this.DemoForm(null);
            Thread.CurrentThread.CurrentCulture = tmpCurrCult;
            Thread.CurrentThread.CurrentUICulture = tmpCurrCultUI;

        }

        private bool TicketExpired()
        {
            // Reads the flag from the local state only; no service call is made.
            return localState.TicketExpired;
        }

        /// <summary>
        /// Each call updates the end time, raises the counter for the function and writes the
        /// state, including its backup when one is configured.
        /// </summary>
        public void IncrementFunctionCounter(IOPFunctionID functionID)
        {
            LocalState.UsageTimes.UpdateEndTime();
            localState.FunctionCounters.Increment((int)functionID);
            SaveState();
        }

        public bool HasPermission(IOPFunctionID functionID, bool IncFuncCounter)
        {
            return HasPermission((int)functionID, IncFuncCounter);
        }

        /// <summary>
        /// The state is saved on every call even without a counter increment, because the end time
        /// was updated; the permission itself comes from the module data in the local state.
        /// </summary>
        public bool HasPermission(int functionID, bool IncFuncCounter)
        {
			LocalState.UsageTimes.UpdateEndTime();
            if (IncFuncCounter) localState.FunctionCounters.Increment((int)functionID);
            SaveState();
            return localState.Modules.HasPermission(functionID);
        }

        /// <summary>
        /// Reads the permission type from the local state only; nothing is saved.
        /// </summary>
        public IOPModuleState GetPermissionType(IOPFunctionID functionID)
        {
            return localState.Modules.GetPermissionType(functionID);
        }

        public IOPModuleState GetPermissionType(int functionID)
        {
            return localState.Modules.GetPermissionType(functionID);
        }

        /// <summary>
        /// Returns true only when the file (or the backup restored in its place) loads and passes
        /// the integrity check. Any other result is shown in the error dialog, and a fingerprint
        /// mismatch also resets the machine ID, takes a new snapshot and saves.
        /// </summary>
        public bool LoadState()
        {
            // load the local state from file, else restore it from the backup
            IOPResult iopResult = localState.LoadFromFile(parameter.GetLocalStateFile(),
                    (int)parameter.AppID,
                    parameter.AppVersion);
            // Local State integrity check, checks internal integrity (hash correct after deserialize?) and environment integrity (suppose the file is too old in conjunction with Backup )            
            if (iopResult.Status == IOPStatus.StatusOk)
            {
                // The integrity check runs only after a successful load; its status replaces the
                // load status.
                iopResult = localState.EvaluteIntegrity();
            }
            // no file can mean two things: First start of application or corrupted, missing file
            // if backup data is available, we assume the file was corrupted and missing.
            else if (parameter.LocalStateBackup != null)
            {
                // The backup path only runs when a backup is configured; without one the failed
                // load status is kept.
                try
                {
                    // A restored state must also pass the integrity check before it is written
                    // back to the file and the backup.
                    iopResult = this.RestoreLocalState();
                    if (iopResult.Status == IOPStatus.StatusOk)
                    {
                        iopResult = localState.EvaluteIntegrity();
                        if (iopResult.Status == IOPStatus.StatusOk)
                        {
                            this.SaveState();
                        }
                    }
                }
                catch (Exception)
                {
                    // On an exception the status from the failed file load stays in iopResult, so
                    // the method still returns false and the error dialog shows that status.
                    Log("LoadState from Registry failed.");
                }
            }
            // show the error, if loading the local state failed
            ShowLastError(iopResult, this.Owner);
            // on hardware fingerprint mismatch, remove the machine ID, which means the machine will be registered again.
            if (iopResult.Status == IOPStatus.HardwareFingerPrintMismatch)
            {
                // A machine ID of 0 marks this machine as not registered, and the snapshot is
                // rebuilt before saving; LoadState still returns false in this case.
                localState.MachineID = 0;
                localState.HardwareSnapshot.CreateSnapshot(false);
                SaveState();
            }

            return iopResult.Status == IOPStatus.StatusOk;
        }

        /// <summary>
        /// Writes the state file and, only if that succeeded, the backup; a failed write shows an
        /// error with the file path as hint and the current call stack, and returns false.
        /// </summary>
        public bool SaveState()
        {

            // at first start there is no fingerprint available, so we need to initialize one.
            if (String.IsNullOrEmpty(localState.HardwareSnapshot.FingerPrint))
            {
                // A fingerprint is created only when none exists yet, so an existing one is kept
                // across saves.
                localState.HardwareSnapshot.CreateSnapshot(true);
            }
            // save local state to a file
            bool ok = localState.SaveToFile(parameter.GetLocalStateFile());
            if (!ok)
            {
                IOPResult iopResult = new IOPResult(IOPStatus.LocalStateSaveFailed);
                iopResult.StackTrace = new System.Diagnostics.StackTrace().ToString();
                iopResult.Hint = parameter.GetLocalStateFile();
                ShowLastError(iopResult, this.Owner);
                return ok;
            }

            // last step is to create a backup
            this.BackupLocalState();
            
            return ok;
        }

        /// <summary>
        /// Test, if the service is reachable
        /// </summary>
        public bool IsOnline
        {
            // Each read makes one test call to the service; any exception, including one from
            // building the client, is reported as offline.
            get
            {
                try
                {
                    Service.Test();		// simple call to service, returns immediatly
                }
                catch
                {
                    return false;
                }
                return true;
            }
        }
		
        /// <summary>
        /// Checks the network, then refuses the login when the configured service URL and the URL
        /// in the local state differ after trailing slashes are removed, so a value ending in a
        /// slash equals the same value without it. It then fetches a fresh id from the service,
        /// encrypts name and password with that id, and calls Login3, which sets loginToken and
        /// CompanyID. Exceptions become GenericException with the message.
        /// </summary>
        internal IOPResult Login_Client(Form FormParent, string Name, string Password, int? MachineID, ref int? CompanyID, bool CreateHistory)
        {
            Guid token = Guid.Empty;
            IOPResult iopResult = new IOPResult();
            if (NetworkInterface.GetIsNetworkAvailable())
            {
                // Trimming slashes on both sides keeps a trailing slash alone from counting as a
                // changed URL.
                if (Instance.Parameter.ServiceUrl.TrimEnd(new char[]{'/'}) != Instance.LocalState.ServiceURL.TrimEnd(new char[]{'/'}))
                {   // local state service url is modified, avoid misuse for external apps
                    iopResult.Status = IOPStatus.license_ServiceUriChanged;
                }
                else
                {
                    this.Log("Getting Session ID for Login");
                    try
                    {   // service url has the right url, continue and get the login session id
                        // A new id is fetched for every login; it is sent along and also serves as
                        // the encryption key, so the service can decrypt the credentials.
                        token = Service.GetId();
                        string EncryptedName = IOPCrypto.Encrypt(Name, token.ToString("N"));
                        string EncyptedPsw = IOPCrypto.Encrypt(Password, token.ToString("N"));
                        iopResult = Service.Login3(out loginToken,
                            out CompanyID,
                            token.ToString("N"),
                            EncryptedName,
                            EncyptedPsw,                            
                            (int)Instance.Parameter.AppID,
                            MachineID,
                            CreateHistory,
                            this.clientAPIVersion);
                        // save last successful service connection time
                        Instance.LocalState.LastConnectionTime = DateTime.UtcNow;
                    }
                    catch (Exception ex)
                    {
                        // custom exception
                        iopResult.Status = IOPStatus.GenericException;
                        // InitializeCore treats this status like a missing connection and falls
                        // back to the ticket check.
                        iopResult.Message = ex.Message;
                    }
                }
            }
            else
            {   // service cannot be reached, since no network available
                // No network interface is up, so the service is not contacted at all.
                iopResult.Status = IOPStatus.license_serviceNotReachable;
            }

            return iopResult;
        }
		
        private IOPResult Login_Client(Form ParentForm, bool CreateHistory)
        {
            // The company ID returned by the login is not used by this overload.
            int? companyID = null;

            // Logs in with the name, password and machine ID stored in the local state.
            return this.Login_Client(ParentForm, localState.LoginName, localState.LoginPassword, localState.MachineID, ref companyID, CreateHistory);
        }

        private IOPResult Login_Client(bool CreateHistory)
        {
            return Login_Client(this.Owner, CreateHistory);
        }
        
        private IOPResult Logout_Client()
        {
            return this.Logout_Client(this.Owner);
        }

        /// <summary>
        /// Sends the current loginToken with the application, machine and pool IDs; exceptions are
        /// turned into GenericException instead of being thrown.
        /// </summary>
        private IOPResult Logout_Client(Form FormParent)
        {
            IOPResult iopResult = new IOPResult();
            try
            {
                iopResult = this.Service.Logout(loginToken, (int)this.Parameter.AppID, localState.MachineID, localState.PoolID);
                return iopResult;
            }
            catch (Exception ex)
            {
                // custom exception
                iopResult.Status = IOPStatus.GenericException;
                iopResult.Message = ex.Message;
            }
            return iopResult;
        }

        public bool NeedsAccount
        {
            // True until the local state records a completed account creation; InitializeCore then
            // runs the registration dialog.
            get { return !localState.CreateAccountCompleted; }
        }

        public bool NeedsWelcome
        {
            // Read by InitializeCore to decide whether the welcome dialog is shown.
            get { return localState.ShowWelcome; }
        }

        public bool NeedsMachineRegistration
        {
            // True until the local state records a completed machine registration.
            get { return !localState.RegisterMachineCompleted; }
        }

        private void Welcome(Form ParentForm)
        {
            WelcomeForm frm = new WelcomeForm();
            // The dialog result is not used; the welcome is informational.
            frm.ShowDialog(ParentForm);
        }

        /// <summary>
        /// True only when the demo form closes with OK; InitializeCore uses it as the start-up
        /// result when the modules require the demo form.
        /// </summary>
        public bool DemoForm(Form ParentForm)
        {
            DemoForm frm = new DemoForm();
            if (frm.ShowDialog(ParentForm) == DialogResult.OK)
            {
                return true;
            }
            return false;
        }

        private bool LicenceMovedMessageForm(Form ParentForm)
        {
            LicenceMovedMessageForm frm = new LicenceMovedMessageForm();
            if (frm.ShowDialog(ParentForm) == DialogResult.OK)
            {
                return true;
            }
            return false;
        }

        private bool TicketNearlyExpiredForm(Form ParentForm)
        {
            TicketNearlyExpiredForm frm = new TicketNearlyExpiredForm();
            if (frm.ShowDialog(ParentForm) == DialogResult.OK)
            {
                return true;
            }
            return false;
        }

        private bool LicenceWarningForm(Form ParentForm)
        {
            LicenceWarningForm frm = new LicenceWarningForm();
            if (frm.ShowDialog(ParentForm) == DialogResult.OK)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Always returns false after the form closes, matching the deactivated state.
        /// </summary>
        private bool DeactivatedForm(Form ParentForm)
        {
            DeactivatedForm frm = new DeactivatedForm();
            frm.ShowDialog(ParentForm);
            return false;
        }

        /// <summary>
        /// Shows the login form; true only when it closes with OK.
        /// </summary>
        private bool Registration(Form ParentForm)
        {
            LoginForm frm = new LoginForm();
            if (frm.ShowDialog(ParentForm) == DialogResult.OK)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// True only when the offline dialog closes with OK; CheckTicket then retries the login and
        /// data exchange.
        /// </summary>
        private bool Offline(Form ParentForm)
        {           
            OfflineForm frm = new OfflineForm();
            if (frm.ShowDialog(ParentForm) == DialogResult.OK)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Tests the service before showing the form, so without a connection the form is never
        /// opened and the exception is shown instead. If the form closes with anything but OK, the
        /// test result is passed to the error dialog, which shows nothing when that status is OK.
        /// </summary>
        internal bool CreateAccountForm(Form ParentForm)
        {
            IOPResult iopResult = new IOPResult();
            try
            {
                Cursor.Current = Cursors.WaitCursor;

                // Test Internet connection / Service availability
                iopResult = Service.Test();

                CreateAccountForm frm = new CreateAccountForm();
                if (frm.ShowDialog(ParentForm) == DialogResult.OK)
                {
                    return true;
                }
            }
            catch (Exception ex)
            {
                // custom exception
                iopResult.Status = IOPStatus.GenericException;
                iopResult.Message = ex.Message;
            }
            ShowLastError(iopResult, this.Owner);
            return false;
        }

        /// <summary>
        /// Registers with the machine name, the user language and empty e-mail and user names; only
        /// an OK result copies the returned machine ID into the state in memory.
        /// </summary>
        private bool RegisterMachine(Form ParentForm)
        {
            bool ok = false;
            int machineID = 0;
            if (this.RegisterMachine(null,
                Environment.MachineName,
                String.Empty,
                Instance.Parameter.UserLanguage,
                string.Empty,
                string.Empty,
                ref machineID).Status == IOPStatus.StatusOk)
            {
                localState.MachineID = machineID;
                ok = true;
            }
            return ok;
        }

        /// <summary>
        /// Sends the company data with the token from the last CreateAccount, so it must follow
        /// that call; exceptions are shown in the error dialog and returned as GenericException,
        /// while a status returned by the service is only returned.
        /// </summary>
        internal IOPResult EditCompany(Form OwnerForm,
                int CompanyID,
                string IACompany1,
                string IACompany2,
                string IACompany3,
                string IAStreet,
                string IAZip,
                string IACity,
                string IARegion,
                int IACountry,
                string DACompany1,
                string DACompany2,
                string DACompany3,
                string DAStreet,
                string DAZip,
                string DACity,
                string DARegion,
                int DACountry,
                string Salutation,
                string Name,
                string FirstName,
                string Telephon
            )
        {
            IOPResult iopResult = new IOPResult();
            try
            {
                iopResult = Service.EditCompany(createToken.ToString("N"),
                    CompanyID,
                    IACompany1,
                    IACompany2,
                    IACompany3,
                    IAStreet,
                    IAZip,
                    IACity,
                    IARegion,
                    IACountry,
                    DACompany1,
                    DACompany2,
                    DACompany3,
                    DAStreet,
                    DAZip,
                    DACity,
                    DARegion,
                    DACountry,
                    Salutation,
                    Name,
                    FirstName,
                    Telephon
                    );
            }
            catch (Exception ex)
            {
                // custom exception
                iopResult.Status = IOPStatus.GenericException;
                iopResult.Message = ex.Message;
                ShowLastError(iopResult, OwnerForm);
            }
            return iopResult;
        }

        /// <summary>
        /// Shows a status window, gets a fresh id from the service into createToken, encrypts the
        /// name, password, repeat and e-mail with that id, and calls CreateAccount2 with a new
        /// hardware fingerprint. The status window is closed on both the early return and the
        /// normal path, and CompanyID comes back through the ref parameter.
        /// </summary>
        internal IOPResult CreateAccount(Form FormParent, 
                    string LoginName, 
                    string LoginPassword,
                    string LoginPasswordRepeat,
                    string EMail,
                    ref int CompanyID)
        {
            IOPResult iopResult = new IOPResult();
            StatusForm statusform = new StatusForm();
            statusform.StatusText = "Connection to service ...";
            statusform.ShowForm(FormParent);
            this.Log("Getting ID for CreateAccount");
            try
            {
                // This id is kept in createToken for a later EditCompany call.
                createToken = Service.GetId();
            }
            catch (Exception ex)
            {
                // custom exception
                iopResult.Status = IOPStatus.GenericException;
                iopResult.Message = ex.Message;
            }
            // A failed id request returns at once; no account data is encrypted or sent.
            if (iopResult.Status != IOPStatus.StatusOk)
            {
                statusform.CloseForm();
                return iopResult;
            }

            string EncryptedName = IOPCrypto.Encrypt(LoginName, createToken.ToString("N"));
            string EncryptedPassword = IOPCrypto.Encrypt(LoginPassword, createToken.ToString("N"));
            string EncryptedPasswordRepeat = IOPCrypto.Encrypt(LoginPasswordRepeat, createToken.ToString("N"));
            string EncryptedEmail = IOPCrypto.Encrypt(EMail, createToken.ToString("N"));
            this.CheckPassword(EncryptedPassword, EncryptedPasswordRepeat);
            // The login name is written to the log in plain text before the encrypted data is
            // sent.
            this.Log("Create Account '" + LoginName + "'");
			
            // identify app by ApplicationID, call API
            string key = "";
            statusform.StatusText = "Creating account ...";
            try
            {
                // A fresh snapshot is built for the request rather than the one held in the local
                // state.
                IOPHardwareSnapshot snapshot = new IOPHardwareSnapshot();
                snapshot.CreateSnapshot(true);
                iopResult = Service.CreateAccount2(createToken.ToString("N"), EncryptedName, EncryptedPassword, EncryptedEmail, ref key, ref CompanyID, snapshot.FingerPrint);
            }
            catch (Exception ex)
            {
                // custom exception
                iopResult.Status = IOPStatus.GenericException;
                iopResult.Message = ex.Message;
            }
            statusform.StatusText = "Creating account finished.";
            statusform.CloseForm();
            return iopResult;
        }

        public bool TestIOPConnection()
        {
            try
            {
                // The same test call as IsOnline; any exception, including one from building the
                // client, gives false.
                Service.Test();		// simple call to service, returns immediatly
            }
            catch (Exception ex)
            {
                string msg = String.Format(ex.Message);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Appends one line to the configured text box; without one, the message is dropped.
        /// </summary>
        public void Log(string p)
        {
            if (parameter.LogTextBox != null)
            {
                parameter.LogTextBox.Text += p + "\r\n";
            }
        }

        /// <summary>
        /// Logs in first when no session token exists, and only with a token does it call the
        /// service. If that login fails, its result is returned. The application ID IOP is rejected
        /// locally with status AppID. The language is stored in the local state whatever the
        /// outcome.
        /// </summary>
        internal IOPResult RegisterMachine(Form FormParent, string MachineName, string EMail, string Language, string UserName, string UserFirstName, ref int MachineID)
        {
            IOPResult iopResult = new IOPResult();

            if (loginToken == Guid.Empty)
            {
                iopResult = Login_Client(FormParent, false);
            }

            if (loginToken != Guid.Empty)
            {
                // The check happens on the client, so no service call is made for this ID.
                if (Parameter.AppID != ApplicationID.IOP) // IOP is an invalid ID for the registration of a machine
                {
                    try
                    {
                        iopResult = Service.RegisterMachine(loginToken, (int)Parameter.AppID, MachineName, EMail, Language, UserName, UserFirstName,
                            LocalState.HardwareSnapshot.FingerPrint, ref MachineID);
                    }
                    catch (Exception ex)
                    {
                        iopResult.StackTrace = ex.StackTrace;
                        iopResult.Message = ex.Message;
                        iopResult.Status = IOPStatus.GenericException;
                        iopResult.Hint = "RegisterMachine";
                    }
                }
                else
                {
                    iopResult.Status = IOPStatus.AppID;
                    iopResult.Hint = "RegisterMachine";
                }
            }

            // the user language is a request entered in the intro form. Register Machine is its first call so we take the user language here too.
            LocalState.UserLanguage = Language;

            return iopResult;
        }

        /// <summary>
        /// Returns true without a dialog for an OK status; otherwise shows the error form and
        /// returns true only if it closes with OK.
        /// </summary>
        internal bool ShowLastError(IOPResult iopResult, Form ErrorFormParent)
        {   // do we have an error?
            if (iopResult.Status != IOPStatus.StatusOk)
            {   // access ErrorForm in IOPInterface namespace
                ErrorForm frm = new ErrorForm();
                frm.IOPResult = iopResult;
                return (frm.ShowDialog(ErrorFormParent) == DialogResult.OK);
            }
            return true;
        }

        /// <summary>
        /// Serializes the local state, encrypts it with the session token and sends it; the service
        /// answers with a new encrypted state through the same ref parameter. The reply is
        /// decrypted and first loaded into a throwaway instance, so a reply that does not load
        /// leaves the current state unchanged and yields ExchangeDataFailed. When serialization
        /// gives an empty string, the status is AppID if no application ID is set, else
        /// WSNotAvailable.
        /// </summary>
        private IOPResult ExchangeData()
        {
            IOPResult iopResult = new IOPResult();
            // LoginFailed is the default for any path that does not set its own status.
            iopResult.Status = IOPStatus.LoginFailed;
            string LocalData = localState.SaveToString();
            if (!String.IsNullOrEmpty(LocalData))
            {
                // make secure string
                string SecureData = IOPCrypto.Encrypt(LocalData, this.loginToken.ToString("N"));
                // send to service
                try
                {
                    // A non-OK status from the service is returned as-is and the local state stays
                    // untouched.
                    iopResult = Service.UpdateLicenceData(loginToken, ref SecureData);
                    // License data update ok, we should have received a new encrypted local state
                    if (iopResult.Status == IOPStatus.StatusOk)
                    {
                        // convert it back to a string
                        string receivedLocalState = IOPCrypto.Decrypt(SecureData, this.loginToken.ToString("N"));

                        // check if the new local state is valid
                        IOPLocalState LS = new IOPLocalState();
                        if (LS.LoadFromString(receivedLocalState))
                        {
                            // save new local state as we received it
                            localState.LoadFromString(receivedLocalState);
                            localState.LastConnectionTime = DateTime.Now;
                            SaveState();
                            iopResult.Status = IOPStatus.StatusOk;
                        }
                        else
                        {
                            iopResult.Status = IOPStatus.ExchangeDataFailed;
                        }
                    }
                }
                catch (Exception ex)
                {
                    iopResult.Status = IOPStatus.GenericException;
                    iopResult.Message = ex.Message;
                    // The stack trace is kept so the error dialog can show where the exchange
                    // failed.
                    iopResult.StackTrace = ex.StackTrace;
                }
            }
            else
            {   // no local state available
                if (localState.ApplicationID == 0)
                {
                    iopResult.Status = IOPStatus.AppID;
                }
                else
                {
                    iopResult.Status = IOPStatus.WSNotAvailable;
                }
                iopResult.Hint = "ExchangeData";
            }
            return iopResult;
        }

        /// <summary>
        /// Creates a permanent backup of the local state, by using the BackupData class.
        /// </summary>
        private void BackupLocalState()
        {
            // Without a configured backup target the save ends with the file only.
            if (this.parameter.LocalStateBackup != null)
            {
                localState.Backup(this.parameter.LocalStateBackup);
            }
        }

        /// <summary>
        /// Restores local state from the backup class.
        /// </summary>
        /// <returns></returns>
        private IOPResult RestoreLocalState()
        {
            // WSNotAvailable is the result when no backup is configured; LoadState only calls this
            // when one is.
            IOPResult iopResult = new IOPResult();
            iopResult.Status = IOPStatus.WSNotAvailable;
            if (this.parameter.LocalStateBackup != null)
            {
                iopResult = localState.Restore(this.parameter.LocalStateBackup);
            }
            return iopResult;
        }

        /// <summary>
        /// Checks if an initial subscription exists
        /// </summary>
        /// <returns></returns>
        public bool CanActivateSubscription()
        {
            // Returns false when the service is unreachable or the call throws; otherwise the
            // service decides, using the session token and the pool ID from the local state.
            bool result = false;
            if (IsOnline)
            {
                try
                {   // service support for a given app ID is optional, so handle exceptions
                    result = Service.CanActivateSubscription(this.loginToken, this.localState.PoolID);
                }
                catch
                {
                }
            }
            return result;
        }

        /// <summary>
        /// Unlike the calls around it, exceptions from this service call are not caught here and
        /// reach the caller.
        /// </summary>
        internal IOPResult ActivateSubscription()
        {
            IOPResult iopResult = new IOPResult();
            return Service.ActivateSubscription(this.loginToken, this.localState.PoolID, this.localState.MachineID);
        }

        /// <summary>
        /// The link comes back through the ref parameter, selected by application ID, stored
        /// version and link type; exceptions are not caught here.
        /// </summary>
        public IOPResult GetApplicationLink(int linkType, ref string url)
        {
            return Service.GetApplicationLinkByVersion((int)this.LocalState.ApplicationID, this.localState.ApplicationVersion, linkType, ref url);
        }

        /// <summary>
        /// Returns the service list, or null after showing the error dialog when the call throws;
        /// the same pattern holds for the three list methods below.
        /// </summary>
        public ServiceReferenceIOP.Countries[] GetCountries(Form OwnerForm)
        {
            IOPResult iopResult = new IOPResult();
            try
            {
                return Service.GetCountries();
            }
            catch (Exception ex)
            {
                iopResult.Status = IOPStatus.GenericException;
                iopResult.Message = ex.Message;
                iopResult.StackTrace = ex.StackTrace;
                iopResult.Hint = "GetCountries";
                ShowLastError(iopResult, OwnerForm);
            }
            return null;
        }

        /// <summary>
        /// Null means the call failed and the error has already been shown.
        /// </summary>
        public ServiceReferenceIOP.Applications[] GetApplications(Form OwnerForm)
        {
            IOPResult iopResult = new IOPResult();
            try
            {
                return Service.GetApplications();
            }
            catch (Exception ex)
            {
                iopResult.Status = IOPStatus.GenericException;
                iopResult.Message = ex.Message;
                iopResult.Hint = "GetApplications";
                iopResult.StackTrace = ex.StackTrace;
                ShowLastError(iopResult, OwnerForm);
            }
            return null;
        }

        /// <summary>
        /// The application ID is passed as its integer value; a failure returns null after the
        /// error dialog.
        /// </summary>
        public ServiceReferenceIOP.Modules[] GetApplicationModules(Form OwnerForm, ApplicationID appID)
        {
            IOPResult iopResult = new IOPResult();
            try
            {
                return Service.GetApplicationModules((int)appID);
            }
            catch (Exception ex)
            {
                iopResult.Status = IOPStatus.GenericException;
                iopResult.Message = ex.Message;
                iopResult.Hint = "GetApplicationModules";
                iopResult.StackTrace = ex.StackTrace;
                ShowLastError(iopResult, OwnerForm);
            }
            return null;
        }

        /// <summary>
        /// Same pattern: the service list, or null once the error has been shown.
        /// </summary>
        public ServiceReferenceIOP.Functions[] GetApplicationFunctions(Form OwnerForm, ApplicationID appID)
        {
            IOPResult iopResult = new IOPResult();
            try
            {
                return Service.GetApplicationFunctions((int)appID);
            }
            catch (Exception ex)
            {
                iopResult.Status = IOPStatus.GenericException;
                iopResult.Message = ex.Message;
                iopResult.Hint = "GetApplicationFunctions";
                iopResult.StackTrace = ex.StackTrace;
                ShowLastError(iopResult, OwnerForm);
            }
            return null;
        }

        /// <summary>
        /// The URL comes back through the ref parameter and is returned whatever status the service
        /// gave; an exception shows the error dialog and returns an empty string.
        /// </summary>
        public string GetApplicationPriceListURL(Form OwnerForm)
        {
            IOPResult iopResult = new IOPResult();
            try
            {
                string url = "";
                iopResult = Service.GetApplicationPriceListURL(this.LocalState.ApplicationID, this.LocalState.UserLanguage, ref url);
                return url;
            }
            catch (Exception ex)
            {
                iopResult.Status = IOPStatus.GenericException;
                iopResult.Message = ex.Message;
                iopResult.Hint = "GetApplicationPriceListURL";
                iopResult.StackTrace = ex.StackTrace;
                ShowLastError(iopResult, OwnerForm);
            }
            return "";
        }


        /// <summary>
        /// Ordinal string equality: true only when both values are equal, and two nulls also count
        /// as equal.
        /// </summary>
        public bool CheckPassword(string Password, string PasswordWiederholung)
        {
            if (Password == PasswordWiederholung)
            {
                // Passwort ok
                return true;
            }
            else
            {
                // Passwort nicht ok
                return false;
            }
        }

        /// <summary>
        /// On any failure here svc stays null and the error goes to the caller. The Service
        /// property retries the creation on its next access.
        /// </summary>
        private void CreateService()
        {
            // use the system proxy with the default credentials
            System.Net.IWebProxy proxy = System.Net.WebRequest.GetSystemWebProxy();
            // The system proxy gets the logged-on user's credentials and becomes the process-wide
            // default, so every later web request uses it as well.
            if (proxy != null)
            {
                // Lets the service calls pass an authenticating proxy with the user's Windows
                // credentials: the binding uses the default web proxy.
                proxy.Credentials = System.Net.CredentialCache.DefaultCredentials;
                System.Net.WebRequest.DefaultWebProxy = proxy;
            }

            try
            {
                // Reads the client endpoint entries from the application configuration to see if
                // an endpoint for the service contract is declared there.
                ConfigurationSection smSection = ConfigurationManager.GetSection("system.serviceModel/client") as ConfigurationSection;
                ClientSection clientSection = smSection as ClientSection;
                object o = clientSection.ElementInformation.Properties[string.Empty].Value;
                ChannelEndpointElementCollection endpointCollection = o as ChannelEndpointElementCollection;
                bool iopNameFound = false;
                foreach (object obj in endpointCollection)
                {
                    ChannelEndpointElement channeElement = obj as ChannelEndpointElement;
                    
                    // using svcutil.exe  the namespace is prepended for the main interface name
                    if (channeElement.Contract == "ServiceReferenceIOP.IIOP")
                    {
                        iopNameFound = true;
                        break;
                    }
                }

                // Create a new servicemodel binding with custom parameters to override the default ReaderQuotas / message Content
                // Also add an end-point behavior with a custom user agent tag

                if (iopNameFound == false)
                {
                    // Without a configured endpoint the binding is built in code, with the maximum
                    // string content length raised to Int32.MaxValue so large licence data fits.
                    // The address is ServiceUrl with the service path appended directly, so
                    // ServiceUrl needs a trailing slash to form a valid path.
                    svc = new ServiceReferenceIOP.IOPClient(new BasicHttpBinding()
                    {
                        ReaderQuotas = { MaxStringContentLength = Int32.MaxValue }
                    }, 
                        new EndpointAddress(new Uri(parameter.ServiceUrl + @"Services/IOP.svc/localhost"))
                    );
                    // The user-agent behavior is only added to this code-built client; the
                    // configured client below gets its behaviors from the configuration.
                    svc.Endpoint.Behaviors.Add( new IOPInspector.IOPUserAgentEndpointBehavior("IOP"));
                }
                else
                {
                    // Binding settings come from the named endpoint configuration, while the
                    // address is still taken from ServiceUrl.
                    svc = new ServiceReferenceIOP.IOPClient("BasicHttpBinding_IIOP",  new EndpointAddress(new Uri(parameter.ServiceUrl + @"Services/IOP.svc/localhost")));
                }

            }
            catch
            {
                // Rethrowing keeps the original stack trace and leaves svc null, so the next
                // Service access tries again.
                throw;
            }
        }
    }
}
