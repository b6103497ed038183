namespace SOLVIVEL.IOPInterface
{
/// <summary>
/// Tells the user that the licence was moved to another machine.
/// </summary>
public class LicenceMovedMessageForm : MessageForm
{
    public LicenceMovedMessageForm()
        : base("The licence was moved to another machine",
            "The licence used on this machine was moved to another machine. If this is not what you expected, please contact QUALAVIO.",
            44, "OK", false)
    {
    }
}
}
