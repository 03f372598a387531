namespace ZenviNia.GH
{
    /// <summary>
    /// The licence check every component's solve runs. No licence is found here: no key, licence file,
    /// setting or date is read, so every check refuses (NOTLICENSED).
    /// </summary>
    public partial class belvaFenPriority
    {
        internal ggGHRunSettings mSettings = new ggGHRunSettings();
        private VALIDATE mStatus = VALIDATE.NOTLICENSED;

        /// <summary>
        /// The answer of the check, set only by a test's own call (through InternalsVisibleTo), so that
        /// tests can follow the components behind the check.
        /// </summary>
        internal void SetStatusForTest(VALIDATE status) { mStatus = status; }

        internal VALIDATE Validate(ref string message)
        {
            if (mStatus != VALIDATE.VALID)
                message = "No licence of " + ggGHConstants.PluginName + " on this machine.";
            return mStatus;
        }
        internal VALIDATE ValidateIFCImport()
        {
            return mStatus;
        }
        /// <summary>
        /// True for a document the signature check restricts.
        /// </summary>
        internal bool CheckDocumentPath(string path)
        {
            return ak.bgo.bif(path);
        }
    }
    /// <summary>
    /// Settings of the running plug-in: whether the components solve and show their messages.
    /// </summary>
    internal class ggGHRunSettings
    {
        internal bool EnableSSI = true;
    }
}
