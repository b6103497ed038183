namespace SOLVIVEL.IOPInterface
{
/// <summary>
/// Warns that there is a problem with the licence. OK continues, Cancel stops.
/// </summary>
public class LicenceWarningForm : MessageForm
{
    public LicenceWarningForm()
        : base("There is a problem with your licence",
            "The licence of this application has a problem. Please check your licence with QUALAVIO. Click OK to continue.",
            44, "OK", true)
    {
    }
}
}
