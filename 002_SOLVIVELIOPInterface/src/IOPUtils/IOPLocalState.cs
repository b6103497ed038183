using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Xml.Serialization;

namespace IOPUtils
{
    /// <summary>
    /// The licence state of one application on this machine. It is kept as XML text of its
    /// properties with an integrity hash over them: in the state file, in the application's backup
    /// store, and on its way to and from the licence service in UpdateLicenceData.
    /// A new state has no account, no machine, an expired ticket, no modules, an active machine
    /// and no emergency tickets.
    /// </summary>
    public class IOPLocalState
    {
        /// <summary>
        /// A ticket with fewer hours left than this counts as nearly expired.
        /// </summary>
        private const int NearlyExpiredHours = 72;

        /// <summary>
        /// Days an emergency ticket keeps the application running without the service.
        /// </summary>
        private const int EmergencyTicketDays = 7;

        private static readonly XmlSerializer serializer = new XmlSerializer(typeof(IOPLocalState));

        private bool hashValid = true;

        public int ApplicationID { get; set; }
        public string ApplicationVersion { get; set; } = "";
        public string ServiceURL { get; set; } = "";
        public string UserLanguage { get; set; } = "";
        public string LoginName { get; set; } = "";
        public string LoginPassword { get; set; } = "";
        public int CompanyID { get; set; }
        public int MachineID { get; set; }
        public int PoolID { get; set; }
        public DateTime LastConnectionTime { get; set; }
        public int EmergencyCounter { get; set; }
        public bool MachineActive { get; set; } = true;
        public bool ShowLicenceWarning { get; set; }
        public bool ShowLicenceMovedMessage { get; set; }

        /// <summary>
        /// The end of the ticket in UTC; the default lies in the past, so a new state's ticket is
        /// expired.
        /// </summary>
        public DateTime TicketEnd { get; set; }
        public IOPHardwareSnapshot HardwareSnapshot { get; set; } = new IOPHardwareSnapshot();
        public IOPUsageTimes UsageTimes { get; set; } = new IOPUsageTimes();
        public IOPFunctionCounters FunctionCounters { get; set; } = new IOPFunctionCounters();
        public IOPModules Modules { get; set; } = new IOPModules();

        /// <summary>
        /// The hash over all other properties, written by SaveToString.
        /// </summary>
        public string Hash { get; set; }

        public bool CreateAccountCompleted
        {
            get { return !string.IsNullOrEmpty(LoginName); }
        }

        public bool RegisterMachineCompleted
        {
            get { return MachineID != 0; }
        }

        public bool ShowWelcome
        {
            get { return !CreateAccountCompleted && !RegisterMachineCompleted; }
        }

        public bool TicketExpired
        {
            get { return DateTime.UtcNow >= TicketEnd; }
        }

        public bool TicketNearlyExpired
        {
            get { return !TicketExpired && RemainingTicketHours < NearlyExpiredHours; }
        }

        public int RemainingTicketHours
        {
            get { return TicketExpired ? 0 : (int)(TicketEnd - DateTime.UtcNow).TotalHours; }
        }

        public string SaveToString()
        {
            Hash = ComputeHash();
            return Serialize();
        }

        /// <summary>
        /// Takes the state from the text. Returns false when the text can't be read or its hash
        /// doesn't match; in the latter case the values are taken and EvaluteIntegrity fails.
        /// </summary>
        public bool LoadFromString(string text)
        {
            IOPLocalState loaded = Parse(text);
            return loaded != null && Take(loaded);
        }

        public bool SaveToFile(string path)
        {
            try
            {
                string directory = Path.GetDirectoryName(path);
                if (!string.IsNullOrEmpty(directory))
                {
                    Directory.CreateDirectory(directory);
                }
                File.WriteAllText(path, SaveToString());
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// A missing file is the first start: the state becomes a new one for the application and
        /// version. An unreadable file gives IOP_FAILED, a file of another application AppID.
        /// </summary>
        public IOPResult LoadFromFile(string path, int appID, string appVersion)
        {
            if (!File.Exists(path))
            {
                CopyFrom(new IOPLocalState { ApplicationID = appID, ApplicationVersion = appVersion });
                hashValid = true;
                return new IOPResult();
            }

            IOPLocalState loaded;
            try
            {
                loaded = Parse(File.ReadAllText(path));
            }
            catch (Exception)
            {
                loaded = null;
            }
            if (loaded == null)
            {
                return new IOPResult(IOPStatus.IOP_FAILED) { Message = "The local state file can't be read.", Hint = path };
            }
            if (loaded.ApplicationID != appID)
            {
                return new IOPResult(IOPStatus.AppID) { Message = "The local state file belongs to another application.", Hint = path };
            }
            Take(loaded);
            return new IOPResult();
        }

        public IOPResult EvaluteIntegrity()
        {
            if (!hashValid)
            {
                return new IOPResult(IOPStatus.IOP_FAILED) { Message = "The local state was changed outside the licence client.", Hint = "EvaluteIntegrity" };
            }
            if (!string.IsNullOrEmpty(HardwareSnapshot.FingerPrint))
            {
                IOPHardwareSnapshot thisMachine = new IOPHardwareSnapshot();
                thisMachine.CreateSnapshot(false);
                if (thisMachine.FingerPrint != HardwareSnapshot.FingerPrint)
                {
                    return new IOPResult(IOPStatus.HardwareFingerPrintMismatch) { Hint = "EvaluteIntegrity" };
                }
            }
            if (LastConnectionTime.ToUniversalTime() > DateTime.UtcNow)
            {
                return new IOPResult(IOPStatus.IOP_TICKETEXPIRED_BECAUSEOFDATERESET) { Hint = "EvaluteIntegrity" };
            }
            return new IOPResult();
        }

        public void Backup(ILocalStateBackup backup)
        {
            backup.Store(SaveToString());
        }

        public IOPResult Restore(ILocalStateBackup backup)
        {
            IOPLocalState loaded = Parse(backup.Fetch());
            if (loaded == null)
            {
                return new IOPResult(IOPStatus.IOP_FAILED) { Message = "The local state backup can't be read.", Hint = "Restore" };
            }
            Take(loaded);
            return new IOPResult();
        }

        /// <summary>
        /// Uses one emergency ticket: the application runs a fixed number of days from now.
        /// </summary>
        public void UseEmergencyTicket()
        {
            EmergencyCounter--;
            TicketEnd = DateTime.UtcNow.AddDays(EmergencyTicketDays);
        }

        /// <summary>
        /// A one-time ticket code is the ticket's end date encrypted under this machine's
        /// fingerprint. A code that doesn't decrypt to a date in the future leaves the ticket as it
        /// is and returns false.
        /// </summary>
        public bool ApplyOneTimeTicket(string code)
        {
            try
            {
                DateTime end = DateTime.Parse(IOPCrypto.Decrypt(code.Trim(), HardwareSnapshot.FingerPrint),
                    CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal);
                if (end > DateTime.UtcNow)
                {
                    TicketEnd = end;
                    return true;
                }
            }
            catch (Exception)
            {
            }
            return false;
        }

        private string Serialize()
        {
            using (StringWriter writer = new StringWriter(CultureInfo.InvariantCulture))
            {
                serializer.Serialize(writer, this);
                return writer.ToString();
            }
        }

        private string ComputeHash()
        {
            string stored = Hash;
            Hash = null;
            string text = Serialize();
            Hash = stored;
            using (SHA256 sha = SHA256.Create())
            {
                return Convert.ToBase64String(sha.ComputeHash(Encoding.UTF8.GetBytes(text)));
            }
        }

        private static IOPLocalState Parse(string text)
        {
            try
            {
                using (StringReader reader = new StringReader(text))
                {
                    return (IOPLocalState)serializer.Deserialize(reader);
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        private bool Take(IOPLocalState loaded)
        {
            hashValid = loaded.Hash == loaded.ComputeHash();
            CopyFrom(loaded);
            return hashValid;
        }

        private void CopyFrom(IOPLocalState other)
        {
            foreach (PropertyInfo property in typeof(IOPLocalState).GetProperties().Where(p => p.CanWrite))
            {
                property.SetValue(this, property.GetValue(other));
            }
        }
    }

    /// <summary>
    /// Start and end of the application's session.
    /// </summary>
    public class IOPUsageTimes
    {
        public DateTime StartTime { get; set; }
        public DateTime EndTime { get; set; }

        public void Start()
        {
            StartTime = DateTime.UtcNow;
            EndTime = StartTime;
        }

        public void UpdateEndTime()
        {
            EndTime = DateTime.UtcNow;
        }
    }

    public class IOPFunctionCounter
    {
        public int FunctionID { get; set; }
        public int Count { get; set; }
    }

    /// <summary>
    /// How often each function was used, reported to the service with the state.
    /// </summary>
    public class IOPFunctionCounters
    {
        public List<IOPFunctionCounter> Items { get; set; } = new List<IOPFunctionCounter>();

        public void Increment(int functionID)
        {
            IOPFunctionCounter counter = Items.FirstOrDefault(c => c.FunctionID == functionID);
            if (counter == null)
            {
                counter = new IOPFunctionCounter { FunctionID = functionID };
                Items.Add(counter);
            }
            counter.Count++;
        }
    }

    /// <summary>
    /// A module of the licence with the functions it holds and what the licence grants for it.
    /// </summary>
    public class IOPModule
    {
        public int ModuleID { get; set; }
        public string Name { get; set; } = "";
        public IOPModuleState State { get; set; }
        public List<int> FunctionIDs { get; set; } = new List<int>();
    }

    /// <summary>
    /// The licensed modules, as the service sends them with the state.
    /// </summary>
    public class IOPModules
    {
        public List<IOPModule> Items { get; set; } = new List<IOPModule>();

        /// <summary>
        /// A function may be used when a module holding it is licensed or in demo.
        /// </summary>
        public bool HasPermission(int functionID)
        {
            return GetPermissionType(functionID) != IOPModuleState.NotLicensed;
        }

        public IOPModuleState GetPermissionType(IOPFunctionID functionID)
        {
            return GetPermissionType((int)functionID);
        }

        /// <summary>
        /// The best state among the modules that hold the function; NotLicensed when none does.
        /// </summary>
        public IOPModuleState GetPermissionType(int functionID)
        {
            return Items.Where(m => m.FunctionIDs.Contains(functionID))
                .Select(m => m.State)
                .DefaultIfEmpty(IOPModuleState.NotLicensed)
                .Max();
        }

        public bool DemoFormRequired()
        {
            return Items.Any(m => m.State == IOPModuleState.Demo);
        }
    }
}
