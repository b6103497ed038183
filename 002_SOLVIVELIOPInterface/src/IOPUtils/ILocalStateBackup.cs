namespace IOPUtils
{
    /// <summary>
    /// A permanent store for the local state text, handed in by the application as
    /// IOPConnectionParameter.LocalStateBackup. IOPLocalState.Backup stores the text after every
    /// save, and IOPLocalState.Restore fetches it when the state file can't be read.
    /// </summary>
    public interface ILocalStateBackup
    {
        void Store(string localState);

        /// <summary>
        /// Returns the stored text, or null or "" when nothing was stored.
        /// </summary>
        string Fetch();
    }
}
