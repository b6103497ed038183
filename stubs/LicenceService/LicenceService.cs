// Stand-in for the online licence service, which always refuses. It implements the library's own
// IIOP contract: Test and GetId answer, the catalogue calls answer from the data file, and every
// login, account, company, machine, licence-data, subscription and licence-code call is refused.
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Xml.Linq;
using IOPUtils;
using SOLVIVEL.IOPInterface.ServiceReferenceIOP;

namespace LicenceServiceStandIn
{
    // AddressFilterMode.Any: requests through a proxy carry the real service's address, not ours.
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple,
        AddressFilterMode = AddressFilterMode.Any)]
    public class LicenceService : IIOP
    {
        private readonly XElement data;

        public LicenceService(XElement data)
        {
            this.data = data;
        }

        public IOPResult Test()
        {
            return new IOPResult(IOPStatus.StatusOk);
        }

        public Guid GetId()
        {
            return Guid.NewGuid();
        }

        public Countries[] GetCountries()
        {
            return data.Elements("countries").Elements("country").Select(c => new Countries
            {
                ID = (int)c.Attribute("id"),
                Name_DEU = (string)c.Attribute("deu"),
                Name_ENU = (string)c.Attribute("enu")
            }).ToArray();
        }

        public Applications[] GetApplications()
        {
            return AllApplications().Select(a => new Applications
            {
                ID = (int)a.Attribute("id"),
                Name = (string)a.Attribute("name")
            }).ToArray();
        }

        public Modules[] GetModules()
        {
            return ToModules(AllApplications().Elements("module"))
                .GroupBy(m => m.ID).Select(g => g.First()).ToArray();
        }

        public Modules[] GetApplicationModules(int AppID)
        {
            return ToModules(Application(AppID).Elements("module")).ToArray();
        }

        public Functions[] GetApplicationFunctions(int AppID)
        {
            return Application(AppID).Elements("function").Select(f => new Functions
            {
                ID = (int)f.Attribute("id"),
                ModuleID = (int?)f.Attribute("module"),
                Name = (string)f.Attribute("name"),
                Description = (string)f.Attribute("description")
            }).ToArray();
        }

        public Modules[] GetAddableModulesForLicencePool(int AppID, int LicencePoolID)
        {
            return new Modules[0];
        }

        public IOPResult GetApplicationPriceListURL(int AppID, string Language, ref string priceListURL)
        {
            // A language without a price list of its own gets the English one.
            return Lookup(AppID, Application(AppID).Elements("priceList")
                .OrderBy(p => string.Equals((string)p.Attribute("language"), Language, StringComparison.OrdinalIgnoreCase) ? 0 : 1)
                .Where(p => (string)p.Attribute("language") == "ENU" || string.Equals((string)p.Attribute("language"), Language, StringComparison.OrdinalIgnoreCase)),
                "price list for language " + Language, out priceListURL);
        }

        public IOPResult GetApplicationLink(int AppID, int linkType, ref string url)
        {
            return GetApplicationLinkByVersion(AppID, "", linkType, ref url);
        }

        public IOPResult GetApplicationLinkByVersion(int appID, string appVersion, int linkType, ref string url)
        {
            // A version without a link of its own gets the link for all versions.
            return Lookup(appID, Application(appID).Elements("link")
                .Where(l => (int)l.Attribute("type") == linkType && (l.Attribute("version") == null || (string)l.Attribute("version") == appVersion))
                .OrderBy(l => l.Attribute("version") == null ? 1 : 0),
                "link type " + linkType + " for version '" + appVersion + "'", out url);
        }

        public IOPResult Login(out Guid loginToken, out int? CompanyID, string guid, string cryptedLogin,
            string cryptedPassword, int? AppID, int? MachineID)
        {
            return RefuseLogin(out loginToken, out CompanyID, "Login");
        }

        public IOPResult Login2(out Guid loginToken, out int? CompanyID, string guid, string cryptedLogin,
            string cryptedPassword, int? AppID, int? MachineID, bool CretaeHistory)
        {
            return RefuseLogin(out loginToken, out CompanyID, "Login2");
        }

        public IOPResult Login3(out Guid loginToken, out int? CompanyID, string sessionID, string cryptedLogin,
            string cryptedPassword, int? AppID, int? MachineID, bool createHistory, float clientAPIVersion)
        {
            return RefuseLogin(out loginToken, out CompanyID, "Login3");
        }

        public IOPResult Logout(Guid loginToken, int? AppID, int? MachineID, int? PoolID)
        {
            return Refuse(IOPStatus.IOP_SESSIONEXPIRED, "Logout");
        }

        public IOPResult CreateAccount2(string guid, string cryptedLoginName, string cryptedLoginPassword,
            string cryptedEMail, ref string msg, ref int CompanyID, string fingerPrint)
        {
            return RefuseAccount("CreateAccount2", ref msg);
        }

        public IOPResult CreateAccount(string guid, string cryptedLoginName, string cryptedLoginPassword,
            string cryptedEMail, ref string msg, ref int CompanyID)
        {
            return RefuseAccount("CreateAccount", ref msg);
        }

        public IOPResult EditCompany(string sessionID, int CompanyID, string IACompany1, string IACompany2,
            string IACompany3, string IAStreet, string IAZip, string IACity, string IARegion, int IACountry,
            string DACompany1, string DACompany2, string DACompany3, string DAStreet, string DAZip, string DACity,
            string DARegion, int DACountry, string Salutation, string Name, string FirstName, string Telephon)
        {
            return Refuse(IOPStatus.IOP_SESSIONEXPIRED, "EditCompany");
        }

        public IOPResult RegisterMachine(Guid loginToken, int AppID, string MachineName, string MachineEmail,
            string Language, string UserName, string UserFirstName, string FingerPrint, ref int MachineID)
        {
            return Refuse(IOPStatus.IOP_SESSIONEXPIRED, "RegisterMachine");
        }

        public IOPResult UpdateLicenceData(Guid loginToken, ref string data)
        {
            return Refuse(IOPStatus.IOP_SESSIONEXPIRED, "UpdateLicenceData");
        }

        public IOPResult LicencePoolOrderSubscription(Guid loginToken, int PoolID, int LicenceCount)
        {
            return Refuse(IOPStatus.IOP_SESSIONEXPIRED, "LicencePoolOrderSubscription");
        }

        public IOPResult LicencePoolPurchaseModules(Guid loginToken, int PoolID, int LicenceCount, int[] moduleIDs)
        {
            return Refuse(IOPStatus.IOP_SESSIONEXPIRED, "LicencePoolPurchaseModules");
        }

        public IOPResult LicencePoolIncreaseLicenceCount(Guid loginToken, int PoolID, int NewLicenceCount)
        {
            return Refuse(IOPStatus.IOP_SESSIONEXPIRED, "LicencePoolIncreaseLicenceCount");
        }

        public IOPResult LicencePoolAddModules(Guid loginToken, int PoolID, int[] moduleIDs)
        {
            return Refuse(IOPStatus.IOP_SESSIONEXPIRED, "LicencePoolAddModules");
        }

        public IOPResult ActivateLicenceCode(Guid loginToken, int CompanyID, int MachineID, int AppID,
            string encrLicencecode)
        {
            return Refuse(IOPStatus.IOP_INVALIDLICENCECODE, "ActivateLicenceCode");
        }

        public IOPResult ActivateSubscription(Guid loginToken, int licensePoolID, int machineID)
        {
            return Refuse(IOPStatus.IOP_SESSIONEXPIRED, "ActivateSubscription");
        }

        public bool CanActivateSubscription(Guid loginToken, int licencePoolID)
        {
            return false;
        }

        private static IOPResult Refuse(IOPStatus status, string call)
        {
            return new IOPResult(status)
            {
                Message = "The licence service refused " + call + ": this is a stand-in that grants no licence.",
                Hint = call
            };
        }

        private static IOPResult RefuseLogin(out Guid loginToken, out int? companyID, string call)
        {
            loginToken = Guid.Empty;
            companyID = null;
            return Refuse(IOPStatus.IOP_INVALIDUSERORPASSWORD, call);
        }

        private static IOPResult RefuseAccount(string call, ref string msg)
        {
            IOPResult result = Refuse(IOPStatus.IOP_MEMBERSHIPCREATESTATUS_USERREJECTED, call);
            msg = result.Message;
            return result;
        }

        private IEnumerable<XElement> AllApplications()
        {
            return data.Elements("applications").Elements("application");
        }

        // An unknown application gives an empty element, so its lists come out empty.
        private XElement Application(int appID)
        {
            return AllApplications().FirstOrDefault(a => (int)a.Attribute("id") == appID) ?? new XElement("none");
        }

        private static IEnumerable<Modules> ToModules(
            IEnumerable<XElement> modules)
        {
            return modules.Select(m => new Modules
            {
                ID = (int)m.Attribute("id"),
                Name_DEU = (string)m.Attribute("deu"),
                Name_ENU = (string)m.Attribute("enu")
            });
        }

        private IOPResult Lookup(int appID, IEnumerable<XElement> found, string what,
            out string url)
        {
            url = "";
            if (!AllApplications().Any(a => (int)a.Attribute("id") == appID))
            {
                return new IOPResult(IOPStatus.IOP_INVALIDAPPLICATIONID) { Message = "Unknown application " + appID + "." };
            }
            XElement match = found.FirstOrDefault();
            if (match == null)
            {
                return new IOPResult(IOPStatus.IOP_FAILED) { Message = "No " + what + " of application " + appID + "." };
            }
            url = (string)match.Attribute("url");
            return new IOPResult(IOPStatus.StatusOk);
        }
    }
}
