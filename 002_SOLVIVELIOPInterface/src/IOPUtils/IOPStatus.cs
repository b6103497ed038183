namespace IOPUtils
{
    /// <summary>
    /// Result codes of the licence service and the client. Where IOPConnection and the dialogs know
    /// the same status under two names, both names share one value, so ErrorForm finds its text for
    /// either. Every value fits Int16, because ErrorForm shows it through Convert.ToInt16.
    /// </summary>
    public enum IOPStatus
    {
        StatusOk = 0,
        IOPStat_Ok = StatusOk,
        IOP_FAILED = 1,
        IOP_DBEXCEPTION = 2,
        IOP_SERVICEEXCEPTION = 3,
        IOP_GENERICEXECPTION = 4,
        GenericException = IOP_GENERICEXECPTION,
        IOP_MAILEXCEPTION = 5,
        IOP_MEMBERSHIPCREATESTATUS_INVALIDUSERNAME = 6,
        IOP_MEMBERSHIPCREATESTATUS_INVALIDPASSWORD = 7,
        IOP_MEMBERSHIPCREATESTATUS_INVALIDQUESTION = 8,
        IOP_MEMBERSHIPCREATESTATUS_INVALIDANSWER = 9,
        IOP_MEMBERSHIPCREATESTATUS_INVALIDEMAIL = 10,
        IOP_MEMBERSHIPCREATESTATUS_DUPLICATEUSERNAME = 11,
        IOP_MEMBERSHIPCREATESTATUS_DUPLICATEEMAIL = 12,
        IOP_MEMBERSHIPCREATESTATUS_USERREJECTED = 13,
        IOP_MEMBERSHIPCREATESTATUS_INVALIDPROVIDERUSERKEY = 14,
        IOP_MEMBERSHIPCREATESTATUS_PROVIDERERROR = 15,
        IOP_MEMBERSHIPCREATESTATUS_DUPLICATEMACHINE = 16,
        IOP_MEMBERSHIPCREATESTATUS_TOOMANYMACHINES = 17,
        IOP_NODEFAULTPOOLFOUND = 18,
        IOP_TICKETEXPIRED = 19,
        trialExpired = IOP_TICKETEXPIRED,
        IOP_TICKETEXPIRED_BECAUSEOFDATERESET = 20,
        IOP_TRYREMOTEREADLOCALSTATE = 21,
        IOP_SESSIONEXPIRED = 22,
        IOP_USERNOTAPPROVED = 23,
        IOP_INVALIDUSERORPASSWORD = 24,
        IOP_INVALIDLICENCECODE = 25,
        IOP_INVALIDAPPLICATIONID = 26,
        AppID = IOP_INVALIDAPPLICATIONID,
        IOP_HARDWARECHANGED = 27,
        HardwareFingerPrintMismatch = IOP_HARDWARECHANGED,
        IOP_USERLOCKEDOUT = 28,
        IOP_UNABLETOSAVELOCALSTATE = 29,
        LocalStateSaveFailed = IOP_UNABLETOSAVELOCALSTATE,
        IOP_INCOMPATIBLEVERSION = 30,
        IOP_INVALIDSERVICEMATCH = 31,
        license_ServiceUriChanged = IOP_INVALIDSERVICEMATCH,
        LoginFailed = 32,
        ExchangeDataFailed = 33,
        WSNotAvailable = 34,
        license_serviceNotReachable = 35
    }
}
