/*
 * Holds the settings a connection needs: application identity and version, installation folder,
 * local state file, service and price list addresses, download folders, user language, and a few
 * UI and news switches. Most members are plain fields with defaults, and a handful derive their
 * values on read. LocalStateFile falls back to iop.data inside AppPath, so AppPath should be set
 * first. PriceListUrl is fetched lazily from the IOPConnection singleton, and
 * UserLanguageCultureString turns the three-letter language code into a culture name. Valid checks
 * the required strings, and AppID2AppName fills AppName from AppID.
 */
using System;
using System.Collections.Generic;
using System.IO;
using IOPSetup;
using IOPUtils;

namespace SOLVIVEL.IOPInterface
{

    public class IOPConnectionParameter
    {
        /// <summary>
        /// Demo form display is on unless the caller turns it off.
        /// </summary>
        private bool showDemoForm = true;
        private string appName;
        /// <summary>
        /// Empty means not configured: Valid then returns false, and the default local state file
        /// becomes the bare relative name iop.data.
        /// </summary>
        private string appPath = "";
        private string appVersion = "0.0.0.0";
        private string localStateFile = "";
        /// <summary>
        /// serviceUrl and appName start as null, not as empty strings.
        /// </summary>
        private string serviceUrl;
        private string priceListUrl;
        private string setupModulesLocalDownloadPath = "";
        private ILocalStateBackup localStateBackup;
        private System.Windows.Forms.TextBox logTextBox;
        /// <summary>
        /// Three-letter language code; UserLanguageCultureString turns it into a culture name.
        /// </summary>
        private string userLanguage = "ENU";
        private string newsLocalDownloadPath = "";

        private ApplicationID appID;

        /// <summary>
        /// Created on first read by SetupModules rather than here.
        /// </summary>
        private List<SetupModuleID> setupModules;

        private bool checkForNews = false;


        public bool CheckForNews { get => checkForNews; set => checkForNews = value; }
        public string NewsLocalDownloadPath { get => newsLocalDownloadPath; set => newsLocalDownloadPath = value; }

        /// <summary>
        /// The getter stores a new empty list the first time it finds null, so callers can add
        /// modules without a null check. Assigning null makes the next read create a fresh list
        /// again.
        /// </summary>
        public List<IOPSetup.SetupModuleID> SetupModules { get => setupModules ?? (setupModules = new List<IOPSetup.SetupModuleID>()); set => setupModules = value; }
        public string SetupModulesLocaldownloadPath { get => setupModulesLocalDownloadPath; set => setupModulesLocalDownloadPath = value; }



        /// <summary>
        /// An empty stored value means "use the default": with AppPath C:\App the getter returns
        /// C:\App\iop.data. A null stored value is not equal to "" and is returned as null.
        /// </summary>
        public string LocalStateFile
        {
            get
            {
                if (localStateFile == "")
                    return Path.Combine(AppPath, "iop.data");
                else
                    return localStateFile;
            }
            set
            {
                localStateFile = value;
            }
        }

        /// <summary>
        /// Uses the same rule as the LocalStateFile getter; the two must be changed together to
        /// stay consistent.
        /// </summary>
        public string GetLocalStateFile()
        {
            if (localStateFile == "")
                return Path.Combine(AppPath, "iop.data");
            else
                return localStateFile;
        }

        public ILocalStateBackup LocalStateBackup
        {
            get
            {
                return localStateBackup;
            }
            set
            {
                localStateBackup = value;
            }
        }

        public string AppName
        {
            get
            {
                return appName;
            }
            set
            {
                appName = value;
            }
        }
        public ApplicationID AppID
        {
            get
            {
                return appID;
            }
            set
            {
                appID = value;
            }
        }
        /// <summary>
        /// Normalised to a folder path without a trailing separator.
        /// </summary>
        public string AppPath
        {
            get
            {
                return appPath;
            }
            set
            {
                appPath = value;
                // Appending a separator and then taking GetDirectoryName drops only that empty
                // last segment, so "C:\App" and "C:\App\" both end up as "C:\App". A file path is
                // kept whole as if it were a folder, and a root such as "C:\" yields null. A null
                // value throws here because EndsWith is called on it.
                if (!appPath.EndsWith(Path.DirectorySeparatorChar.ToString()))
                    appPath = appPath + Path.DirectorySeparatorChar.ToString();
                appPath = Path.GetDirectoryName(appPath);
               


            }
        }
        public string AppVersion
        {
            get
            {
                return appVersion;
            }
            set
            {
                appVersion = value;
            }
        }

        public string ServiceUrl
        {
            get
            {
                return serviceUrl;
            }
            set
            {
                serviceUrl = value;
            }
        }

        /// <summary>
        /// Fetched lazily: when the stored address is null or empty, the IOPConnection singleton is
        /// asked for the application's price list address and the answer is cached. An empty answer
        /// is not kept, so the next read asks again.
        /// </summary>
        public string PriceListUrl
        {
            get
            {
                if (priceListUrl == null || string.IsNullOrEmpty(priceListUrl))
                {
                    priceListUrl = IOPConnection.Instance.GetApplicationPriceListURL(null);
                }
                return priceListUrl;
            }
            set
            {
                priceListUrl = value;
            }
        }

        public System.Windows.Forms.TextBox LogTextBox
        {
            get
            {
                return logTextBox;
            }
            set
            {
                logTextBox = value;
            }
        }

        public string UserLanguage
        {
            get
            {
                return userLanguage;
            }
            set
            {
                userLanguage = value;
            }
        }                               

        /// <summary>
        /// Read-only mapping: "DEU" gives de-DE. Every other code gives en-GB, including "ENU", an
        /// unknown code such as "FRA", or a lower-case "deu".
        /// </summary>
        public string UserLanguageCultureString
        {
            get
            {
                switch (userLanguage)
                {
                    case "DEU":
                        return "de-DE";                        
                    case "ENU":
                        return "en-GB";
                    default:
                        return "en-GB";                        
                }
            }            
        }

        public bool ShowDemoForm
        {
            get
            {
                return showDemoForm;
            }
            set
            {
                showDemoForm = value;
            }
        }

        /// <summary>
        /// Checks only the three required strings against the empty string. A null value compares
        /// unequal to "" and so does not make the result false, and AppID and AppVersion are not
        /// checked.
        /// </summary>
        public bool Valid
        {
            get
            {
                if (appPath == "") return false;
                if (serviceUrl == "") return false;
                if (appName == "") return false;
              
                return true;                
            }
        }

        /// <summary>
        /// Overwrites appName with a fixed display name for each listed ApplicationID, so any name
        /// set earlier through AppName is lost.
        /// </summary>
        internal void AppID2AppName()
        {
            switch (appID)
            {
                case ApplicationID.OCTADESIGN_2009:
                    appName = "OCTAdesign 2009";
                    break;
                case ApplicationID.OCTASNAP_2:
                    appName = "OCTAsnap 2";
                    break;
                case ApplicationID.OCTADESIGN_2010:
                    appName = "OCTAdesign 2010";
                    break;
                case ApplicationID.OCTAPLANO_2:
                    appName = "OCTAplano 2";
                    break;
                case ApplicationID.OCTACAD_NG:
                    appName = "OCTAcad NG";
                    break;
                case ApplicationID.OCTADESIGN_2011:
                    appName = "OCTAdesign 2011";
                    break;
                case ApplicationID.OCTADESIGN_2012:
                    appName = "OCTAdesign 2012";
                    break;
                case ApplicationID.OCTADESIGN_2013:
                    appName = "OCTAdesign 2013";
                    break;
                case ApplicationID.OCTADESIGN_2014:
                    appName = "OCTAdesign 2014";
                    break;
                case ApplicationID.OCTADESIGN_2015:
                    appName = "OCTAdesign 2015";
                    break;
                case ApplicationID.OCTADESIGN_2016:
                    appName = "OCTAdesign 2016";
                    break;
                case ApplicationID.OCTADESIGN_2017:
                    appName = "OCTAdesign 2017";
                    break;
                case ApplicationID.OCTADESIGN_2018:
                    appName = "OCTAdesign 2018";
                    break;
                case ApplicationID.OCATDESIGN_2019:
                    appName = "OCATdesign 2019";
                    break;
                case ApplicationID.OCTADESIGN_2020:
                    appName = "OCATdesign 2020";
                    break;
                case ApplicationID.OCTADESIGN_2021:
                    appName = "OCATdesign 2021";
                    break;
                case ApplicationID.OCTADESIGN_2022:
                    appName = "OCATdesign 2022";
                    break;
                case ApplicationID.OCTADESIGN_2023:
                    appName = "OCATdesign 2023";
                    break;
                case ApplicationID.OCTADESIGN_2024:
                    appName = "OCATdesign 2024";
                    break;
                case ApplicationID.OCTADESIGN_2025:
                    appName = "OCATdesign 2025";
                    break;
                case ApplicationID.OCTADESIGN_INTERNAL:
                    appName = "OCTAdesign Internal";
                    break;
                case ApplicationID.MMS_OCTADESIGN_2011:
                    appName = "MMS 2011";
                    break;
                case ApplicationID.EXHIBITIONAPP_PLUS:
                    appName = "ExhibitionApp+";
                    break;
                // Unlisted IDs get a non-empty placeholder equal to the method's name, which still
                // passes the Valid check.
                default:
                    appName = "AppID2AppName()";
                    break;
            }

            
        }

    }


}
