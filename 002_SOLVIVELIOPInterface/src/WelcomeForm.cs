namespace SOLVIVEL.IOPInterface
{
/// <summary>
/// Shown on the first start, before the account and this machine are registered.
/// </summary>
public class WelcomeForm : MessageForm
{
    public WelcomeForm()
        : base("Welcome to the QUALAVIO Online Licence",
            "This is the first start of the application on this machine. Next you log in with your QUALAVIO account, or create one, and this machine is registered with the QUALAVIO online licence.",
            56, "OK", false)
    {
    }
}
}
