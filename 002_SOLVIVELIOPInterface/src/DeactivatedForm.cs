namespace SOLVIVEL.IOPInterface
{
/// <summary>
/// Tells the user that this machine was deactivated, so the application can't start.
/// </summary>
public class DeactivatedForm : MessageForm
{
    public DeactivatedForm()
        : base("This machine was deactivated",
            "This machine was deactivated in the QUALAVIO online licence, so the application can't start. Please contact QUALAVIO.",
            44, "OK", false)
    {
    }
}
}
