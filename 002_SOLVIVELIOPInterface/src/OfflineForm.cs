namespace SOLVIVEL.IOPInterface
{
/// <summary>
/// The licence service can't be reached. OK ("Try again") asks the caller to try again now; Cancel gives up.
/// </summary>
public class OfflineForm : MessageForm
{
    public OfflineForm()
        : base("The licence service can't be reached",
            "The QUALAVIO online licence service can't be reached. Please check the Internet connection of this computer, then click \"Try again\".",
            44, "Try again", true)
    {
    }
}
}
